/*
 * Runs the CSV persister end to end on files in a temp folder. LoadD3FileData only parses a file,
 * while Load also builds D3ViewerData using the image sizes from Parameter. The tests cover a
 * plain height grid with its log, X,Y,Z lines under '#' headers, a save and load round trip under
 * two cultures, a point without Z, and points that lie off a grid.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class CsvPersisterTests : TempFolderTests
	{
		public CsvPersisterTests() : base("p011-csvp-")
		{
		}

		private string Write(string name, string text)
		{
			string path = Path.Combine(m_dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		private static CsvFileLoadParameter Parameter()
		{
			CsvFileLoadParameter parameter = new CsvFileLoadParameter();
			parameter.D2ImageSize = new Size(64, 64);
			parameter.D3TextureImageSize = 64;
			return parameter;
		}

		[Fact]
		public void HeightFileOpensEndToEndWithItsLog()
		{
			string csv = Write("grid.csv",
				"0,1,2,3,4,5,6\n" +
				"6,5,4,3,2,1,0\n" +
				"1,1,1,1,1,1,1\n");
			// The log sits beside the CSV, named b_ plus the CSV's base name, and its XYUnit is
			// read into BinFormatLogData.
			Write("b_grid.log", "XYUnit=um\n");

			CsvFilePersister persister = new CsvFilePersister();
			CsvHeightFileData file = (CsvHeightFileData)persister.LoadD3FileData(csv, new CsvFileDataLoadParameter());
			Assert.Equal("um", file.BinFormatLogData.XYUnit);

			D3ViewerData data = persister.Load(csv, Parameter());
			Assert.Equal(7, data.ModelData.ImageWidth);
			Assert.Equal(3, data.ModelData.ImageHeight);
			Assert.Equal(0, data.ModelData.HeightData.GetHeight(0, 0));
			// (0, 1) is the first value of the second row, Z 6, which is the top of 0..6, so it
			// maps to 65535.
			Assert.Equal(65535, data.ModelData.HeightData.GetHeight(0, 1));
			Assert.Equal(6.0 / 65535, data.ModelData.GCalibration, 12);
		}

		[Fact]
		public void XyzLinesAfterTheOwnHeaderFormAGrid()
		{
			// Lines starting with # are skipped, and the X,Y,Z lines after them may come in any
			// order.
			string csv = Write("xyz.csv",
				"# own format\n" +
				"# any header line\n" +
				"#\n" +
				"1,1,4\n" +
				"0,0,1\n" +
				"1,0,2\n" +
				"0,1,3\n");

			D3ViewerData data = new CsvFilePersister().Load(csv, Parameter());
			// Neighbouring X values differ by 1, so the loaded pixel size is 1.
			Assert.Equal(1.0, data.ModelData.Calibration, 6);
			// Sorted by Y then X: Z 1 is the first point, Z 4 the last.
			Assert.Equal(0, data.ModelData.HeightData.GetHeight(0, 0));
			Assert.Equal(65535, data.ModelData.HeightData.GetHeight(data.ModelData.ImageWidth - 1, data.ModelData.ImageHeight - 1));
		}

		[Fact]
		public void SavedXyzLinesLoadBackAsTheSameHeights()
		{
			D3ViewerData data = new D3ViewerData(new Size(3, 2));
			data.ModelData.Calibration = 0.5;
			data.ModelData.GCalibration = 0.01;
			data.ModelData.Offset = 1.0;
			for (int i = 0; i < 6; i++)
			{
				// Raw heights 0, 100 … 500 fill row 0 and then row 1.
				data.ModelData.HeightData.SetHeight(100 * i, i % 3, i / 3);
			}
			string csv = Path.Combine(m_dir, "saved.csv");
			CsvFilePersister persister = new CsvFilePersister();
			persister.Save(csv, data);

			D3ViewerData loaded = persister.Load(csv, Parameter());
			Assert.Equal(3, loaded.ModelData.ImageWidth);
			Assert.Equal(2, loaded.ModelData.ImageHeight);
			Assert.Equal(0.5, loaded.ModelData.Calibration, 6);
			for (int i = 0; i < 6; i++)
			{
				// Physical Z is raw * GCalibration + Offset. For i = 2 that is 200 * 0.01 + 1 = 3
				// = 1 + i. Only physical Z is compared, because loading may spread the raw values
				// over a new range.
				double z = loaded.ModelData.HeightData.GetHeight(i % 3, i / 3) * loaded.ModelData.GCalibration + loaded.ModelData.Offset;
				Assert.Equal(1.0 + i, z, 3);
			}
		}

		[Fact]
		public void SavedXyzLinesLoadBackUnderACultureWithADecimalComma()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// German formatting uses a decimal comma, the same character as the field separator,
			// so this passes only if saved numbers read back unchanged. The previous culture is
			// restored in finally.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				SavedXyzLinesLoadBackAsTheSameHeights();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void AGridWithAPointWithoutZBecomesPointData()
		{
			string csv = Write("empty.csv",
				"0,0,1\n" +
				"1,0,x\n" +
				"0,1,3\n" +
				"1,1,4\n");
			ID3FileData file = new CsvFilePersister().LoadD3FileData(csv, new CsvFileDataLoadParameter());
			Assert.IsType<CsvFreeData>(file);
			Assert.True(file.HasEmptyPoint);
			// The point without Z is left out of the range: the valid Z values 1, 3 and 4 give 1
			// and 4.
			Assert.Equal(1.0, file.ZMin);
			Assert.Equal(4.0, file.ZMax);
		}

		[Fact]
		public void PointsOffAGridAreRejected()
		{
			string csv = Write("scattered.csv",
				"0,0,1\n" +
				"1,0,2\n" +
				"0.3,1,3\n");
			// X 0.3 lies between the grid columns 0 and 1, so the points cannot be placed on one
			// grid.
			Assert.Throws<InvalidDataException>(() => new CsvFilePersister().LoadD3FileData(csv, new CsvFileDataLoadParameter()));
		}
	}
}
