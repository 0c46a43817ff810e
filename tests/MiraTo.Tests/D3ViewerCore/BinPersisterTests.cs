/*
 * Writes BIN data sets into a temporary folder: a height and a light transfer file, an optional
 * log and an empty .bin file. Checks how BinFilePersister finds, reads and validates them, and how
 * the log or a create parameter sets spacing, origin and the resulting images.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class BinPersisterTests : TempFolderTests
	{
		public BinPersisterTests() : base("p011-bin-")
		{
		}

		/// <summary>A BIN transfer data file: identifier, width, height, float values row after row.</summary>
		private string WriteTransferData(string name, int width, int height, float[] values, string version = "BIN001")
		{
			string path = Path.Combine(m_dir, name);
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				// BinaryWriter writes the identifier as raw ASCII bytes with no length prefix,
				// then width and height as 4-byte little-endian ints, then each value as a 4-byte
				// float.
				writer.Write(Encoding.ASCII.GetBytes(version));
				writer.Write(width);
				writer.Write(height);
				foreach (float value in values)
				{
					writer.Write(value);
				}
			}
			return path;
		}

		private string WriteDataSet(string log)
		{
			// The last height is NaN, a point without measurement; the matching light value is 0.
			WriteTransferData("sample_height.dat", 3, 2, new float[] { 1f, 2f, 3f, 4f, 5f, float.NaN });
			WriteTransferData("sample_light.dat", 3, 2, new float[] { 10f, 20f, 30f, 40f, 50f, 0f });
			if (log != null)
			{
				File.WriteAllText(Path.Combine(m_dir, "sample.log"), log);
			}
			string bin = Path.Combine(m_dir, "sample.bin");
			// The .bin file is written empty, and the set is found from its name.
			File.WriteAllBytes(bin, new byte[0]);
			return bin;
		}

		private static double Z(D3ViewerData data, int x, int y)
		{
			// Height in data units is the raw step times GCalibration plus Offset.
			return data.ModelData.HeightData.GetHeight(x, y) * data.ModelData.GCalibration + data.ModelData.Offset;
		}

		[Fact]
		public void DataSetOpensFromItsBinFileWithTheLogsSpacingAndOrigin()
		{
			string bin = WriteDataSet("Origin=BottomLeft\nXCalibration=0.2\nYCalibration=0.1\nXYUnit=um\n");
			BinFileData file = (BinFileData)new BinFilePersister().LoadD3FileData(bin, null);
			// The NaN point is left out of ZMin and ZMax.
			Assert.Equal(1.0, file.ZMin);
			Assert.Equal(5.0, file.ZMax);
			Assert.Equal("um", file.XYUnit);

			D3ViewerData data = file.CreateD3ViewerData(new D3ViewerDataCreateParameter());
			// X spacing is twice Y spacing: square pixels of 0.1 make the image twice as wide.
			Assert.Equal(6, data.ModelData.ImageWidth);
			Assert.Equal(2, data.ModelData.ImageHeight);
			Assert.Equal(0.1, data.ModelData.Calibration, 6);
			BinFormatDependentData fdd = (BinFormatDependentData)data.FormatDependentData;
			Assert.Equal(0.2f, fdd.XCalibration);
			Assert.Equal("sample", fdd.DataName);

			// Bottom-left origin: the first data row is the bottom image row.
			Assert.Equal(4.0, Z(data, 0, 0), 3);
			Assert.Equal(4.0, Z(data, 1, 0), 3);
			Assert.Equal(5.0, Z(data, 2, 0), 3);
			Assert.Equal(1.0, Z(data, 0, 1), 3);
			Assert.Equal(3.0, Z(data, 5, 1), 3);
			// The point without measurement gets the lowest step.
			Assert.Equal(0, data.ModelData.HeightData.GetHeight(5, 0));

			BinFormatBrightnessData light = (BinFormatBrightnessData)data.ModelData.DibBrightness;
			Assert.Equal(new Size(3, 2), light.DataSize);
			// 0..50 over 0..255.
			Assert.Equal(204, light.GetPixel(0, 0));
			Assert.Equal(0, light.GetPixel(5, 0));
			light.UseInvalidPixel = true;
			light.UpdateData();
			// Brightness 0 is now no measurement; the range becomes 10..50.
			Assert.Equal(-1, light.GetPixel(5, 0));
			Assert.Equal(0, light.GetPixel(0, 1));
			Assert.Equal(255, light.GetPixel(2, 0));

			// The 2D brightness image reads the data through its stream: one colour per data
			// point, the invalid-value colour where there is no measurement.
			Bitmap image = data.Current2DImage;
			Assert.Equal(new Size(6, 2), image.Size);
			// Pixels 0 and 1 of a row show the same data point, while the points holding 10 and 50
			// differ.
			Assert.Equal(image.GetPixel(0, 0), image.GetPixel(1, 0));
			Assert.NotEqual(image.GetPixel(0, 1), image.GetPixel(2, 0));
			Assert.Equal(data.GetD2InvalidValueColor().ToArgb(), image.GetPixel(5, 0).ToArgb());
		}

		[Fact]
		public void WithoutALogTheCreateParameterGivesSpacingAndOrigin()
		{
			string bin = WriteDataSet(null);
			BinFileData file = (BinFileData)new BinFilePersister().LoadD3FileData(bin, null);
			Assert.Null(file.LogData);

			BinD3ViewerDataCreateParameter param = new BinD3ViewerDataCreateParameter();
			// Y spacing is twice X spacing, so each data row spans two image rows, giving a 3 by 4
			// image.
			param.XCalibration = 0.5f;
			param.YCalibration = 1.0f;
			param.Origin = ImageDataOrigin.TopRight;
			D3ViewerData data = file.CreateD3ViewerData(param);
			Assert.Equal(3, data.ModelData.ImageWidth);
			Assert.Equal(4, data.ModelData.ImageHeight);
			// Top-right origin: the first data column is the right image column.
			Assert.Equal(3.0, Z(data, 0, 0), 3);
			Assert.Equal(1.0, Z(data, 2, 1), 3);
			Assert.Equal(4.0, Z(data, 2, 3), 3);
		}

		[Fact]
		public void LoadOpensTheDataSetWithTheDefaultSpacing()
		{
			string bin = WriteDataSet(null);
			FileLoadParameter parameter = new FileLoadParameter();
			parameter.D2ImageSize = new Size(64, 64);
			parameter.D3TextureImageSize = 64;
			// The set is opened through its light file with equal default spacing. Data (1, 0),
			// holding 2, lands at image (1, 0), so the first data row is the top row.
			D3ViewerData data = new BinFilePersister().Load(Path.Combine(m_dir, "sample_light.dat"), parameter);
			Assert.Equal(new Size(3, 2), new Size(data.ModelData.ImageWidth, data.ModelData.ImageHeight));
			Assert.Equal(0.1, data.ModelData.Calibration, 6);
			Assert.Equal(DisplayMethods.Brightness, data.ApplicationData.D2DispMode);
			Assert.Equal(2.0, Z(data, 1, 0), 3);
		}

		/// <summary>
		/// Whichever file of the set is named, the log, height and light paths and the data name
		/// come out the same.
		/// </summary>
		[Theory]
		[InlineData("sample.bin")]
		[InlineData("sample_height.dat")]
		[InlineData("sample_light.dat")]
		public void AnyFileOfADataSetNamesAllOfThem(string name)
		{
			string log, height, light, dataName;
			new BinFilePersister().GetFileName(Path.Combine(m_dir, name), out log, out height, out light, out dataName);
			Assert.Equal("sample", dataName);
			Assert.Equal(Path.Combine(m_dir, "sample.log"), log);
			Assert.Equal(Path.Combine(m_dir, "sample_height.dat"), height);
			Assert.Equal(Path.Combine(m_dir, "sample_light.dat"), light);
		}

		[Fact]
		public void ABinFileEndingInASuffixKeepsItsName()
		{
			string log, height, light, dataName;
			new BinFilePersister().GetFileName(Path.Combine(m_dir, "a_height.bin"), out log, out height, out light, out dataName);
			// With the .bin extension the _height suffix stays part of the name, so the height
			// file gets a second one.
			Assert.Equal("a_height", dataName);
			Assert.Equal(Path.Combine(m_dir, "a_height_height.dat"), height);
		}

		[Fact]
		public void AnotherIdentifierIsAnUnsupportedFile()
		{
			// The identifier BIN000 is rejected as unsupported.
			string height = WriteTransferData("old_height.dat", 1, 1, new float[] { 1f }, "BIN000");
			Assert.Throws<UnsupportedFileException>(() => new BinFilePersister().LoadD3FileData(height, null));
		}

		[Fact]
		public void BrightnessOfAnotherSizeIsRejected()
		{
			WriteTransferData("odd_height.dat", 2, 1, new float[] { 1f, 2f });
			string light = WriteTransferData("odd_light.dat", 1, 1, new float[] { 1f });
			// The 1 by 1 light file does not match the 2 by 1 height file.
			Assert.Throws<InvalidDataException>(() => new BinFilePersister().LoadD3FileData(light, null));
		}
	}
}
