/*
 * Writes an area height result to the Excel report as five rows in a fixed order: max, min, mean,
 * median and standard deviation. Writing starts at the given row and column, and the next free row
 * is returned.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.AreaHeight {
	internal class ExcelReportAreaHeightResultWriter : IExcelReportMeasurementResultWriter {

		#region IExcelReportMeasurementResultWriter メンバ

		public int OutputResult(
			 ExcelReportHelper helper,
			 IMeasurementResult measResult,
			 int row,
			 int col ) {

			// Input that is not an AreaHeightResult, or null, still fills all five rows, each with
			// MeasurementValue.Empty.
			AreaHeightResult medRes = measResult as AreaHeightResult;

			helper.OutputMeasurementItem( ExcelReportText.AreaHeightMax, medRes == null ? MeasurementValue.Empty : medRes.Max, row, col );
			row++;
			helper.OutputMeasurementItem( ExcelReportText.AreaHeightMin, medRes == null ? MeasurementValue.Empty : medRes.Min, row, col );
			row++;
			helper.OutputMeasurementItem( ExcelReportText.AreaHeightMean, medRes == null ? MeasurementValue.Empty : medRes.Mean, row, col );
			row++;
			helper.OutputMeasurementItem( ExcelReportText.AeraHeightMedian, medRes == null ? MeasurementValue.Empty : medRes.Median, row, col );
			row++;
			helper.OutputMeasurementItem( ExcelReportText.AreaHeightStandardDeviation, medRes == null ? MeasurementValue.Empty : medRes.StandardDeviation, row, col );
			row++;
			// Starting at row 10, the rows are 10 to 14 and the return value is 15.
			return row;
		}

		#endregion
	}
}
