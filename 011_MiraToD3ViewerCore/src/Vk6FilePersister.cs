/*
 * Loads a VK6 file in stages. It reads the archive bytes through a native call, writes them to
 * "VK6.zip" in the input's folder, and unzips that into the same folder. It then loads the
 * extracted "Vk4File" with Vk4FilePersister and sets the data's FileName to the VK6 path. The
 * finally block deletes the zip and four extracted file names whether or not loading succeeded.
 * Saving throws NotSupportedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Unmanaged.Win32;
using MiraTo.DataSource.StageModel;
using MiraTo.DataSource.ModelData;

namespace MiraTo.D3Viewer.Core
{
    class Vk6FilePersister : IFilePersister
    {
        public Vk6FilePersister()
        {
        }

		public virtual bool IsNeedsTexture
		{
			get
			{
				return false;
			}
		}

        public virtual unsafe D3ViewerData Load(string strFileName, IFileLoadParameter parameter, VkImageDataType[] textureImageTypes)
        {
			D3ViewerData data = null;
			string extractDir = Path.GetDirectoryName(strFileName);
			// The temporary zip lives in the input's own folder, so an existing VK6.zip there is
			// overwritten and then deleted.
			string vk6File = Path.Combine(extractDir , "VK6.zip");
			string subdir = extractDir;
			string[] delFile = new string[]{
				"Vk4File",
				"Vk4MeasureCondition",
				"Vk6ImageData",
				"VK6MeasureCondition"
			};
			try
			{
				byte[] buff = NativeMethods.ReadArchiveBytes(strFileName);
				using (FileStream fs = new FileStream(vk6File, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					fs.Write(buff, 0, buff.Length);
				}
				//ファイル展開
				IntPtr pSrcFileName = IntPtr.Zero, pSubDirName = IntPtr.Zero;
				try
				{
					//文字列のポインタ取得
					pSrcFileName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(vk6File);
					pSubDirName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(subdir);
					//展開
					int result = NativeMethods.Unzip(
						(sbyte*)pSrcFileName.ToPointer(),
						(sbyte*)pSubDirName.ToPointer());
					// A zero result returns null. The outer finally still runs, so the temporary
					// files are removed.
					if (0 == result) return null;
				}
				finally
				{
					if (pSubDirName != IntPtr.Zero) System.Runtime.InteropServices.Marshal.FreeHGlobal(pSubDirName);
					if (pSrcFileName != IntPtr.Zero) System.Runtime.InteropServices.Marshal.FreeHGlobal(pSrcFileName);
				}
				string vk4File = Path.Combine(subdir, "Vk4File");
				if (!File.Exists(vk4File))
				{
					// Extraction that left no Vk4File is reported as InvalidDataException.
					throw new System.IO.InvalidDataException();
				}
				//ファイル読み込み
				Vk4FilePersister vk4FilePersister = new Vk4FilePersister();
				// With no types given, the two-argument Load applies the VK3 default order:
				// RGBComposite, Color, Laser3D.
				if (null == textureImageTypes)
				{
					data = vk4FilePersister.Load(vk4File, parameter);
				}
				else
				{
					data = vk4FilePersister.Load(vk4File, parameter, textureImageTypes);
				}
				// Points the data at the VK6 file rather than at the extracted, soon-deleted
				// Vk4File.
				data.FileName = strFileName;
			}
			finally
			{
				//解凍したファイル削除
				if(File.Exists(vk6File)) File.Delete(vk6File);
				// Deletes each of the four names only if it exists, so a partial extraction is
				// cleaned up too.
				for (int i = 0; i < delFile.Length; ++i)
				{
					string tmpfile = Path.Combine(subdir, delFile[i]);
					if(File.Exists(tmpfile)) File.Delete(tmpfile);
				}
			}
			return data;
        }

		public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
		{
			// Passes null so the Vk4 default texture order is used.
			return Load(strFileName, parameter, null);
		}

        public virtual void Save(string strFileName, D3ViewerData data, System.Drawing.Rectangle rect)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(string strFileName, D3ViewerData data)
        {
            throw new NotSupportedException();
        }
    }
}
