/*
 * Parses small CSV height grids through the persister's internal reader and factory. The parsed
 * file is then turned into viewer data, and the tests check its 16-bit heights, mask and height
 * calibration. Each test writes its text to one temp file, which Dispose removes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class CsvHeightDataTests : IDisposable
	{
		/// <summary>
		/// A new GUID for each instance of the test class gives each test its own file, so no test
		/// reads another test's text.
		/// </summary>
		private readonly string m_file = Path.Combine(Path.GetTempPath(), "p011-csv-" + Guid.NewGuid().ToString("N") + ".csv");

		public void Dispose()
		{
			File.Delete(m_file);
		}

		/// <summary>Parses the file as the CSV persister does (internal reader and factory, reached by reflection).</summary>
		private CsvHeightFileData Parse(string text)
		{
			File.WriteAllText(m_file, text);
			Assembly core = typeof(CsvHeightFileData).Assembly;
			// Passing true makes GetType throw if the internal type cannot be found, instead of
			// returning null.
			Type readerType = core.GetType("MiraTo.D3Viewer.Core.TextFileReader", true);
			// The reader is disposed as soon as CreateFileData returns, so all parsing must finish
			// inside that call.
			using (IDisposable reader = (IDisposable)Activator.CreateInstance(readerType, m_file))
			{
				MethodInfo create = typeof(CsvHeightFileData).GetMethod("CreateFileData", BindingFlags.NonPublic | BindingFlags.Static);
				return (CsvHeightFileData)create.Invoke(null, new object[] { m_file, reader });
			}
		}

		[Fact]
		public void HeightGridBecomesSixteenBitHeightsWithTheEmptyPointMasked()
		{
			CsvHeightFileData file = Parse(
				"0,1,2,3,4,5,6\n" +
				"6,5,4,x,2,1,0\n");
			Assert.Equal(new Size(7, 2), file.ImageSize);
			Assert.True(file.HasEmptyPoint);

			CsvD3ViewerDataCreateParameter param = new CsvD3ViewerDataCreateParameter();
			param.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.Interpolated;
			D3ViewerData data = file.CreateD3ViewerData(param);

			// Z 0..6 spreads over 0..65535.
			Assert.Equal(0, data.ModelData.HeightData.GetHeight(0, 0));
			Assert.Equal(65535, data.ModelData.HeightData.GetHeight(6, 0));
			// Z 3 is half of the range 0..6: 3 * 65535 / 6 = 32767.5, which the conversion is
			// expected to round to 32768.
			Assert.Equal(32768, data.ModelData.HeightData.GetHeight(3, 0));
			// The empty point is masked out and filled between its row neighbours (4 and 2 -> 3).
			Assert.False(data.ModelData.MaskData.GetValue(3, 1));
			Assert.True(data.ModelData.MaskData.GetValue(2, 1));
			Assert.Equal(32768, data.ModelData.HeightData.GetHeight(3, 1));
			// One raw step equals the Z range of 6 divided by 65535 steps.
			Assert.Equal(6.0 / 65535, data.ModelData.GCalibration, 12);
		}

		[Fact]
		public void FewerThanSevenColumnsIsNotAHeightGrid()
		{
			// Narrower text gives null rather than an exception, so callers must check the result.
			Assert.Null(Parse("1,2,3\n4,5,6\n"));
		}
	}
}
