/*
 * Writes a circle result into an Excel report as four consecutive rows (centre height, centre X,
 * centre Y and radius), starting at the given row and column. The returned row is the next free
 * one, so a call at row 10 fills rows 10 to 13 and returns 14.
 */
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    class ExcelReportCircleResultWriter : IExcelReportMeasurementResultWriter
    {
        #region IExcelReportMeasurementResultWriter メンバ

        public int OutputResult(ExcelReportHelper helper, IMeasurementResult measResult, int row, int col)
        {
            // A null result, or one of another type, still takes all four rows, each written with
            // MeasurementValue.Empty.
            var r = measResult as CircleResult;

            helper.OutputMeasurementItem(ExcelReportText.CenterHeight, r == null ? MeasurementValue.Empty : r.CenterPoint.Value, row, col); row++;
            helper.OutputMeasurementItem(ExcelReportText.GeometryCenterX, r == null ? MeasurementValue.Empty : r.CenterPoint.LocationX, row, col); row++;
            helper.OutputMeasurementItem(ExcelReportText.GeometryCenterY, r == null ? MeasurementValue.Empty : r.CenterPoint.LocationY, row, col); row++;
            helper.OutputMeasurementItem(ExcelReportText.Radius, r == null ? MeasurementValue.Empty : r.Radius, row, col); row++;

            return row;
        }

        #endregion
    }
}
