/*
 * Checks how FilePersisterFactory and D3FileType map file names to persisters. The tests cover
 * extension matching including upper-case names, CSV detection, and UnsupportedFileException both
 * for unknown extensions and for formats whose persisters refuse to load. They also check the
 * cleanup after a refused VK7 load. Files are created in a temp folder for each test.
 */
using System;
using System.Drawing;
using System.IO;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class FilePersisterFactoryTests : TempFolderTests
	{
		public FilePersisterFactoryTests() : base("p011-factory-")
		{
		}

		[Fact]
		public void CsvFileOpensThroughTheFactory()
		{
			string csv = Path.Combine(m_dir, "grid.csv");
			File.WriteAllText(csv, "0,1,2,3,4,5,6\n6,5,4,3,2,1,0\n1,1,1,1,1,1,1\n");
			CsvFileLoadParameter parameter = new CsvFileLoadParameter();
			parameter.D2ImageSize = new Size(32, 32);
			parameter.D3TextureImageSize = 32;

			// GetInstance needs only the name; the theory below passes names of files that do not
			// exist.
			D3ViewerData data = FilePersisterFactory.GetInstance(csv).Load(csv, parameter);

			Assert.Equal(7, data.ModelData.ImageWidth);
			Assert.Equal(3, data.ModelData.ImageHeight);
			Assert.Equal(65535, data.ModelData.HeightData.GetHeight(0, 1));
		}

		/// <summary>
		/// Upper-case extensions such as .HRX and .Vk4 still match. A name ending in _height.log
		/// goes to the BIN persister, and .txt and .xyz count as CSV.
		/// </summary>
		[Theory]
		[InlineData("scan.tdv", typeof(TdvFilePersister), false)]
		[InlineData("SCAN.HRX", typeof(HrxFilePersister), false)]
		[InlineData("scan.csv", typeof(CsvFilePersister), true)]
		[InlineData("scan.txt", typeof(CsvFilePersister), true)]
		[InlineData("scan.xyz", typeof(CsvFilePersister), true)]
		[InlineData("scan.bin", typeof(BinFilePersister), false)]
		[InlineData("scan_height.log", typeof(BinFilePersister), false)]
		[InlineData("scan.Vk4", typeof(Vk4FilePersister), false)]
		[InlineData("scan.zon", typeof(ZrpFilePersister), false)]
		public void ExtensionPicksThePersister(string fileName, Type persisterType, bool isCsv)
		{
			Assert.IsType(persisterType, FilePersisterFactory.GetInstance(fileName));
			Assert.Equal(isCsv, D3FileType.GetByFileName(fileName).IsCsvFormat);
		}

		[Theory]
		[InlineData("scan.png")]
		[InlineData("scan")]
		public void UnknownExtensionIsAnUnsupportedFile(string fileName)
		{
			// The exception keeps the file name exactly as it was passed.
			UnsupportedFileException e = Assert.Throws<UnsupportedFileException>(() => FilePersisterFactory.GetInstance(fileName));
			Assert.Equal(fileName, e.FileName);
		}

		[Fact]
		public void ExtensionLookupTakesOnlyTheLowercaseDottedForm()
		{
			Assert.Equal(D3FileType.Vk4, D3FileType.GetByFileExtention(".vk4"));
			// The lookup itself is case-sensitive and needs the leading dot. The upper-case names
			// accepted by GetInstance above therefore do not reach it unchanged.
			Assert.Null(D3FileType.GetByFileExtention(".VK4"));
			Assert.Null(D3FileType.GetByFileExtention("vk4"));
			// CSV and TXT are separate entries, although both are CSV format.
			Assert.NotEqual(D3FileType.Csv, D3FileType.Txt);
		}

		[Theory]
		[InlineData("scan.vk4", "VK4")]
		[InlineData("scan.zrp", "ZRP")]
		[InlineData("scan.ols", "OLS")]
		public void VendorFormatIsRefused(string name, string format)
		{
			string fileName = Path.Combine(m_dir, name);
			File.WriteAllBytes(fileName, new byte[16]);
			// A ZRP load takes its own parameter type wrapping ZrpFileDataLoadParameter; the other
			// formats take a plain FileLoadParameter.
			IFileLoadParameter parameter = format == "ZRP" ? new ZrpFileLoadParameter(new ZrpFileDataLoadParameter()) : new FileLoadParameter();

			UnsupportedFileException e = Assert.Throws<UnsupportedFileException>(() => FilePersisterFactory.GetInstance(fileName).Load(fileName, parameter));

			// The message names the format in upper case and is matched exactly.
			Assert.Equal(format + " files cannot be read here", e.Message);
			Assert.Equal(fileName, e.FileName);
		}

		[Fact]
		public void RefusedVk7LeavesNoUnpackedEntriesBesideIt()
		{
			string fileName = Path.Combine(m_dir, "scan.vk7");
			File.WriteAllBytes(fileName, new byte[16]);
			// Files with these names are placed beside the VK7 file before the load.
			foreach (string entry in new[] { "Vk4File", "Vk6ImageData", "MeasureCondition" })
			{
				File.WriteAllText(Path.Combine(m_dir, entry), "");
			}

			Assert.Throws<UnsupportedFileException>(() => FilePersisterFactory.GetInstance(fileName).Load(fileName, new FileLoadParameter()));

			// After the refused load only the VK7 file remains, so the refusal removes those names
			// from the folder.
			Assert.Equal(new[] { fileName }, Directory.GetFiles(m_dir));
		}
	}
}
