// A PLAIN STAND-IN for the vendor-format readers of the former native side (the reading halves of the
// VK3/VK4/VK6/VK7, ZRP/ZON, LEXT, OLS, FRN, SP, RAW, VV3 and TDR persisters). Their reading code and
// any description of those microscope formats are absent, so each member here refuses the file with
// UnsupportedFileException ("<format> files cannot be read here"), the exception the other persisters
// throw for a file they cannot read. The small types and namespaces the persisters name are written
// only as far as their callers use them.
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using MiraTo.DataSource.StageModel;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>Builds the refusal of a file whose format has no reader here.</summary>
	internal static class VendorFormat
	{
		/// <summary>The format is named by the file's extension, e.g. "scan.vk4" gives "VK4 files cannot be read here".</summary>
		public static UnsupportedFileException Refuse(string strFileName)
		{
			string format = Path.GetExtension(strFileName).TrimStart('.').ToUpperInvariant();
			return new UnsupportedFileException(string.Format("{0} files cannot be read here", format), strFileName);
		}
	}

	partial class Vk3FilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter, VkImageDataType[] textureImageTypes)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	internal static unsafe partial class NativeMethods
	{
		/// <summary>The archive held in a VK6/VK7 file (stand-in: refuses the file).</summary>
		public static byte[] ReadArchiveBytes(string strFileName)
		{
			throw VendorFormat.Refuse(strFileName);
		}

		/// <summary>
		/// Unpacks every entry of the zip archive into the folder, overwriting files of the same names.
		/// Returns 0 when the file is not a zip archive, else 1.
		/// </summary>
		public static int Unzip(sbyte* zipFileName, sbyte* directory)
		{
			string dir = new string(directory);
			try
			{
				using (ZipArchive archive = ZipFile.OpenRead(new string(zipFileName)))
				{
					foreach (ZipArchiveEntry entry in archive.Entries)
					{
						entry.ExtractToFile(Path.Combine(dir, entry.FullName), true);
					}
				}
			}
			catch (InvalidDataException)
			{
				return 0;
			}
			return 1;
		}
	}

	partial class ZrpFilePersister
	{
		public virtual ID3FileData LoadD3FileData(string strFileName, ID3FileDataLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class ZrpFileData
	{
		/// <summary>A ZrpFileData gets its heights only from the absent reader.</summary>
		public virtual D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam)
		{
			throw new UnsupportedFileException("ZRP files cannot be read here", m_fileName);
		}
	}

	partial class LextFilePersister
	{
		public virtual ID3FileData LoadD3FileData(string strFileName, ID3FileDataLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class OlsFilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class FrnFilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class SpFilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class RawFilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class Vv3FilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}
	}

	partial class TdrFilePersister
	{
		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}

		public virtual D3ViewerData LoadTempFileData(string strFileName, IFileLoadParameter parameter)
		{
			throw VendorFormat.Refuse(strFileName);
		}

		public virtual void Save(string strFileName, D3ViewerData data, Rectangle rect)
		{
			throw new NotSupportedException("TDR files cannot be written here");
		}

		public virtual void Save(string strFileName, D3ViewerData data)
		{
			throw new NotSupportedException("TDR files cannot be written here");
		}
	}

	/// <summary>
	/// ZRP/ZON load parameter: the file-data parameter (loader path) and the parameter that turns the
	/// file data into D3ViewerData.
	/// </summary>
	public class ZrpFileLoadParameter : FileLoadParameter
	{
		public ZrpFileLoadParameter(ZrpFileDataLoadParameter fileDataLoadParam)
		{
			m_fileDataLoadParam = fileDataLoadParam;
			m_d3ViewerDataCreateParam = new ZrpD3ViewerDataCreateParameter();
		}

		internal ZrpFileDataLoadParameter FileDataLoadParameter
		{
			get { return m_fileDataLoadParam; }
		}

		/// <summary>Takes the image size limits of this parameter as they are when it is read.</summary>
		internal ZrpD3ViewerDataCreateParameter D3ViewerDataCreateParameter
		{
			get
			{
				m_d3ViewerDataCreateParam.D2ImageCreateParam.MaxImageSize = this.D2ImageSize;
				m_d3ViewerDataCreateParam.D3TextureImageCreateParam.MaxImageSize = this.D3TextureImageSize;
				return m_d3ViewerDataCreateParam;
			}
		}

		private ZrpFileDataLoadParameter m_fileDataLoadParam;
		private ZrpD3ViewerDataCreateParameter m_d3ViewerDataCreateParam;
	}

	/// <summary>ZRP/ZON data create parameter: image size limits and how empty points are filled.</summary>
	public class ZrpD3ViewerDataCreateParameter : D3ViewerDataCreateParameter
	{
		public ZrpD3ViewerDataCreateParameter()
		{
			m_heightDataCreateParam = new HeightDataCreateParameter();
		}

		public HeightDataCreateParameter HeightDataCreateParam
		{
			get { return m_heightDataCreateParam; }
			set { m_heightDataCreateParam = value; }
		}

		private HeightDataCreateParameter m_heightDataCreateParam;
	}
}

namespace DImPa
{
	/// <summary>Frees the unmanaged height and mask buffers that ZrpFileData owns (allocated with AllocHGlobal).</summary>
	internal static unsafe class DImPaDll
	{
		public static void Deallocate(void* memory)
		{
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(memory));
		}
	}
}

namespace MiraTo.DataSource.StageModel
{
	/// <summary>The image kinds of a VK file that can serve as the 3D texture, in the order a persister tries them.</summary>
	public enum VkImageDataType
	{
		RGBComposite,
		Color,
		Laser3D
	}
}

// Namespaces of the former native side's readers that the persisters name; nothing of them is used
// outside those readers.
namespace MiraTo.DataSource.ModelData
{
}

namespace MiraTo.D3Viewer.Core.Unmanaged.Win32
{
}
