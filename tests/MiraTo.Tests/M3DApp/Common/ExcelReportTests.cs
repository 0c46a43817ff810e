/*
 * Checks the Excel report helpers. A picture, the file name, a result list and the area-height
 * statistics are written down one sheet, with each call giving the row where the next one starts.
 * The saved workbook is read back with EPPlus to check cells, the drawing and the print settings.
 */
using System.Drawing;
using System.IO;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.AreaHeight;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Excel;
using MiraTo.M3DUI.Resources;
using OfficeOpenXml;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class ExcelReportTests
	{
		[Fact]
		public void AreaHeightReportHoldsTheImageTheFileNameTheListAndTheStatistics()
		{
			// A 100 high block on a 4 x 4 grid, measured over the whole grid.
			var data = new D3ViewerData(new Size(4, 4));
			data.ModelData.HeightData.SetHeight(100, 1, 1);
			var analyzer = new AreaHeightAnalyzer(data);
			analyzer.SetCalibration(new Calibration(2, CalibrationUnit.nm));
			AreaHeightResult result = analyzer.Analyze(new RectangleRoi(0, 0, 3, 3));

			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
			try
			{
				using (var excel = new ExcelApp())
				using (var helper = new ExcelReportHelper(excel))
				using (var image = new Bitmap(96, 50))
				{
					int row;
					// 50 pixels are 37.5 points: the picture reaches into the third 15-point row.
					using (Shape shape = helper.OutputDocumentImage(image, 1, 1))
					{
						// The picture ends in row 3, so the file name goes on row 4.
						Assert.Equal(3, shape.BottomRightCell.Row);
						Assert.Equal(37.5, shape.Bottom);
						row = shape.BottomRightCell.Row + 1;
					}
					helper.OutputDocumentFileName("sample.bin", row, 1);
					row++;
					// OutputResultList returns the range of the last row written. Three rows from
					// row 5 end on row 7, with the header "Max" at (5, 2) and "0" at (7, 2).
					using (Range last = helper.OutputResultList(new[] { new[] { "No.", "Max" }, new[] { "1", "200" }, new[] { "2", "0" } }, row, 1))
					{
						Assert.Equal(row + 2, last.Row);
						// One blank row is left, so the statistics start on row 9.
						row = last.Row + 2;
					}
					// OutputResult returns the first row below its five statistics rows: 9 + 5 =
					// 14. The maximum is on row 9 and the standard deviation on row 13.
					Assert.Equal(row + 5, new ExcelReportAreaHeightResultWriter().OutputResult(helper, result, row, 1));
					// The print setup fits the sheet to one page wide, as FitToWidth 1 shows.
					helper.ReductionToPrintColumnsOnOnePage(2);
					excel.SaveAs(file);
				}

				using (var package = new ExcelPackage(new FileInfo(file)))
				{
					var sheet = package.Workbook.Worksheets[1];
					Assert.Equal(1, sheet.Drawings.Count);
					Assert.Equal("sample.bin", sheet.Cells[4, 1].Value);
					Assert.Equal("Max", sheet.Cells[5, 2].Value);
					Assert.Equal("0", sheet.Cells[7, 2].Value);
					Assert.Equal(ExcelReportText.AreaHeightMax, sheet.Cells[9, 1].Value);
					// The maximum of 100 times the Z calibration of 2 gives 200. It goes through
					// the same string maker the report uses, with the unit in the next column.
					Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(200), sheet.Cells[9, 2].Value);
					Assert.Equal(MeasurementValueStringMaker.GetMeasurementUnitString("nm"), sheet.Cells[9, 3].Value);
					Assert.Equal(ExcelReportText.AreaHeightStandardDeviation, sheet.Cells[13, 1].Value);
					Assert.Equal(1, sheet.PrinterSettings.FitToWidth);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void EmptyValuesLeaveTheValueAndUnitCellsBlank()
		{
			using (var excel = new ExcelApp())
			using (var helper = new ExcelReportHelper(excel))
			{
				// A null result still writes the five label rows: starting at row 1, it returns 6.
				Assert.Equal(6, new ExcelReportAreaHeightResultWriter().OutputResult(helper, null, 1, 2));
				var sheet = excel.ActiveSheet.Sheet;
				// Labels start in the given column 2, and the median is the fourth row. Its value
				// and unit cells in columns 3 and 4 stay empty.
				Assert.Equal(ExcelReportText.AeraHeightMedian, sheet.Cells[4, 2].Value);
				Assert.Null(sheet.Cells[4, 3].Value);
				Assert.Null(sheet.Cells[4, 4].Value);
			}
		}
	}
}
