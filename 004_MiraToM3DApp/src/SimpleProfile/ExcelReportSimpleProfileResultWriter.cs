/*
 * Writes one simple-profile measurement result into an Excel report, putting the result name on
 * one row and then one row per item. It returns the next free row so the caller can place the next
 * result below it.
 */
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile
{
    class ExcelReportSimpleProfileResultWriter : IExcelReportMeasurementResultWriter
    {
        private Common.MeasurementResult.MeasurementResultString measurementResultString;
        public ExcelReportSimpleProfileResultWriter(Common.MeasurementResult.MeasurementResultString measurementResultString)
        {
            this.measurementResultString = measurementResultString;
        }

        public int OutputResult(ExcelReportHelper helper, IMeasurementResult measResult, int row, int col)
        {
            ISimpleProfileResult profileResult = measResult as ISimpleProfileResult;
            // Any other result type writes nothing and returns row unchanged, so the caller's
            // layout is not shifted.
            if (profileResult == null) return row;
            // The name always goes in column 1, while the items below it start at the caller's
            // col.
            helper.OutputMeasurementResultName(profileResult, measurementResultString, row, 1);
            row++;
            foreach (var item in profileResult.Items)
            {
                helper.OutputMeasurementItem(item, measurementResultString, row, col);
                row++;
            }

            return row;
        }
    }
}
