using System.Drawing;
using System.IO;
using System.Linq;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Csv;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Excel;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileExtractionTests
	{
		/// <summary>
		/// A 6 x 3 grid, 2 μm per pixel and 1 nm per height step: height 100·x + 10·y.
		/// </summary>
		internal static D3ViewerData Grid()
		{
			var data = new D3ViewerData(new Size(6, 3));
			for (int y = 0; y < 3; y++)
			{
				for (int x = 0; x < 6; x++)
				{
					data.ModelData.HeightData.SetHeight(100 * x + 10 * y, x, y);
				}
			}
			data.ModelData.Calibration = 2;
			data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
			data.ModelData.GCalibration = 1;
			data.ModelData.GCalibrationUnit = D3ViewerCalibrationUnit.nm;
			return data;
		}

		private static D3MeasurementDocument Document()
		{
			return D3MeasurementDocument.FromData(Grid(), new ApplicationSetting(), null);
		}

		private static ProfileLineRoi Line(int x1, int y1, int x2, int y2)
		{
			return new ProfileLineRoi(new Point(x1, y1), new Point(x2, y2), false);
		}

		[Fact]
		public void ProfileAlongALineAveragesItsParallelLinesAndStartsWithCursorsNearTheEnds()
		{
			using (var document = Document())
			{
				var center = Line(0, 1, 5, 1);
				var result = D2ProfileController.Measure(document, center, new[] { Line(0, 0, 5, 0), center, Line(0, 2, 5, 2) },
					null, new ProfileRouchnessCutoffValue(false, 0.08));

				// Rows 0, 1 and 2 average to 100·x + 10 nm.
				Assert.Equal(new double[] { 10, 110, 210, 310, 410, 510 }, result.AveHeightList);
				Assert.Equal(3, result.ProfileLine.LineWidth);
				Assert.Equal(center, result.ProfileLine.Location);
				// Cursors 5% in from each end (index 0 and 5 on a 6-point line), horizontal cursors at
				// 5% and 95% of the raw height range.
				Assert.Equal(0, result.ProfileLine.VerticalCursor1);
				Assert.Equal(5, result.ProfileLine.VerticalCursor2);
				Assert.Equal(3276, result.ProfileLine.HorizontalCursor1);
				Assert.Equal(65535 - 3276, result.ProfileLine.HorizontalCursor2);
				Assert.Equal(500, result.Height.Value, 9);
				Assert.Equal(10, result.Width.Value, 9);
			}
		}

		[Fact]
		public void SlantedProfileFollowsThePixelsOfTheLine()
		{
			using (var document = Document())
			{
				var line = Line(0, 0, 4, 2);
				var result = D2ProfileController.Measure(document, line, new[] { line }, null, new ProfileRouchnessCutoffValue(false, 0.08));

				// Five samples along x (the longer side), on the line's pixels: y = 0, 1, 1, 2, 2.
				Assert.Equal(new double[] { 0, 110, 210, 320, 420 }, result.AveHeightList);
			}
		}

		[Theory]
		// Every sample, heights over the lowest one.
		[InlineData(false, 0, new[] { "0,0", "2,100", "4,200", "6,300", "8,400", "10,500" })]
		// Every 3 μm along the line: samples 0, 2 (1.5 rounds up), 3 and 5 (4.5 rounds up).
		[InlineData(true, 3, new[] { "0,0", "3,200", "6,300", "9,500" })]
		public void ProfileCsvGraphHasTheHeightsAlongTheLineAtThePitch(bool pitch, double pitchValue, string[] expected)
		{
			var file = Path.GetTempFileName();
			try
			{
				using (var document = Document())
				{
					var line = Line(0, 1, 5, 1);
					var result = D2ProfileController.Measure(document, line, new[] { line }, null, new ProfileRouchnessCutoffValue(false, 0.08));
					var setting = new ProfileCsvSetting { OutputGraphXY = true, Pitch = pitch, PitchValue = pitchValue, HeightOffset = ProfileCsvSetting.HeightOffsetType.Min };
					new ProfileCsvOutputter(setting).SaveCsv(file, document, result);
				}
				Assert.Equal(expected, File.ReadAllLines(file));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ProfileCsvWithCoordinatesNumbersEachSampleAfterTheHeader()
		{
			var file = Path.GetTempFileName();
			try
			{
				using (var document = Document())
				{
					var line = Line(1, 2, 3, 2);
					var result = D2ProfileController.Measure(document, line, new[] { line }, null, new ProfileRouchnessCutoffValue(false, 0.08));
					new ProfileCsvOutputter(new ProfileCsvSetting()).SaveCsv(file, document, result);
				}
				var lines = File.ReadAllLines(file);
				// No, X and Y in μm from the top-left origin, and the heights.
				Assert.Equal(new[] { "1,2,4,120", "2,4,4,220", "3,6,4,320" }, lines.Skip(lines.Length - 3).ToArray());
				Assert.Contains(lines, l => l.EndsWith(",3"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Theory]
		// Height, width, area, diagonal and surface length, then Ra, Rz and Rzjis; the row after
		// the last item is returned.
		[InlineData(false, 10, "ProfileRoughnessRzjis")]
		// Without roughness the five lengths are written and the row after them is returned.
		[InlineData(true, 7, "ProfileSurfaceLength")]
		public void ProfileReportWritesTheMeasurementsOfTheProfileWithOrWithoutRoughness(bool roughnessHidden, int returnedRow, string lastItem)
		{
			using (var document = Document())
			using (var excel = new ExcelApp())
			using (var helper = new ExcelReportHelper(excel))
			{
				var line = Line(0, 1, 5, 1);
				var result = D2ProfileController.Measure(document, line, new[] { line }, null, new ProfileRouchnessCutoffValue(false, 0.08));

				Assert.Equal(returnedRow, new ExcelReportProfileResultWriter(roughnessHidden).OutputResult(helper, result, 2, 1));
				var sheet = excel.ActiveSheet.Sheet;
				Assert.Equal(ExcelReportText.ProfileHeight, sheet.Cells[2, 1].Value);
				Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(500), sheet.Cells[2, 2].Value);
				Assert.Equal(typeof(ExcelReportText).GetProperty(lastItem).GetValue(null), sheet.Cells[roughnessHidden ? 6 : 9, 1].Value);
				Assert.Null(sheet.Cells[roughnessHidden ? 7 : 10, 1].Value);
			}
		}

		[Theory]
		// 0.08 mm is 80000 nm whatever the line.
		[InlineData(false, 0.08, 80000)]
		// A ratio takes that part of the line length: 5 pixels of 2 μm is 10 μm, a tenth is 1000 nm.
		[InlineData(true, 0.1, 1000)]
		public void RoughnessCutoffIsALengthOrAPartOfTheLine(bool isRatio, double value, double expectedNm)
		{
			var xyCalib = new MiraTo.D3Measurement.Calibration(2, MiraTo.D3Measurement.CalibrationUnit.um);
			Assert.Equal(expectedNm, D2ProfileController.GetCutoffNm(new ProfileRouchnessCutoffValue(isRatio, value), Line(0, 1, 5, 1), xyCalib), 6);
		}
	}
}
