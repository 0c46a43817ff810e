/*
 * Writes a relative-point result to an Excel report as three rows in one column: relative height,
 * then X, then Y. Any result that is not a RelativePointResult, null included, fills all three
 * rows with an empty value. The return value is the next free row, so starting at row 5 writes
 * rows 5 to 7 and returns 8.
 */
using D3Measurement = MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DUI.Resources;
using MiraTo.D3Measurement.PointHeightEx;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	class ExcelReportRelativePointResultWriter : IExcelReportMeasurementResultWriter
	{
		#region IExcelReportMeasurementResultWriter メンバ

		public int OutputResult(ExcelReportHelper helper, D3Measurement.IMeasurementResult measResult, int row, int col)
		{
			RelativePointResult relativePoint = measResult as RelativePointResult;

			helper.OutputMeasurementItem(ExcelReportText.RelativePointHeight, relativePoint == null ? D3Measurement.MeasurementValue.Empty : relativePoint.Point.Value, row, col);
			row++;
			helper.OutputMeasurementItem(ExcelReportText.PointX, relativePoint == null ? D3Measurement.MeasurementValue.Empty : relativePoint.Point.LocationX, row, col);
			row++;
			helper.OutputMeasurementItem(ExcelReportText.PointY, relativePoint == null ? D3Measurement.MeasurementValue.Empty : relativePoint.Point.LocationY, row, col);
			row++;

			return row;
		}

		#endregion
	}
}
