/*
 * Writes a line-line intersection result into an Excel report as three consecutive rows in the
 * same column: the intersection height, then the X location, then the Y location.
 */
namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    using MiraTo.D3Measurement.PointHeightEx;
    using MiraTo.M3DApp.Common.ExcelReport;
    using MiraTo.M3DUI;
    using MiraTo.M3DUI.Resources;

    /// <summary>
    /// 線・線2交点計測結果の出力を行うクラスです。
    /// </summary>
    internal class ExcelReportLineIntersectionResultWriter : IExcelReportMeasurementResultWriter
    {
        /// <summary>
        /// 計測結果の出力を行います。
        /// </summary>
        /// <param name="helper">ヘルパー。</param>
        /// <param name="measResult">選択結果。</param>
        /// <param name="row">出力位置(行)。</param>
        /// <param name="col">出力位置(列)。</param>
        /// <returns>結果を出力した次の位置。</returns>
        public int OutputResult(ExcelReportHelper helper, MiraTo.D3Measurement.IMeasurementResult measResult, int row, int col)
        {
            // The as-cast yields null for any other result type or for null, and each row then
            // gets MeasurementValue.Empty, so the three-row layout never changes; starting at row
            // 5, rows 5, 6 and 7 are written and 8 is returned.
            var measActionResult = measResult as LineIntersectionResult;
            helper.OutputMeasurementItem(ExcelReportText.IntersectionHeight, measActionResult == null ? MiraTo.D3Measurement.MeasurementValue.Empty : measActionResult.Intersection.Value, row, col);
            row++;
            helper.OutputMeasurementItem(ExcelReportText.PointX, measActionResult == null ? MiraTo.D3Measurement.MeasurementValue.Empty : measActionResult.Intersection.LocationX, row, col);
            row++;
            helper.OutputMeasurementItem(ExcelReportText.PointY, measActionResult == null ? MiraTo.D3Measurement.MeasurementValue.Empty : measActionResult.Intersection.LocationY, row, col);
            row++;
            return row;
        }
    }
}
