/*
 * Holds a measurement report item plus an optional chart image, and owns both. Dispose releases
 * the measurement item, which in turn releases its document image item, and then the chart image.
 */
using System;
using System.Drawing;

using MiraTo.M3DApp.Excel;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.M3DProperties;


namespace MiraTo.M3DApp.Common.ExcelReport
{
    class ExcelReportChartMeasurementItem : IExcelReportItem
    {
        public ExcelReportChartMeasurementItem(ExcelReportMeasurementItem measurementItem)
        {
            this.MeasurementItem = measurementItem;
        }

        #region IExcelReportItem メンバ

        #region IDisposable メンバ

        public void Dispose()
        {
            // Each reference is cleared after disposal, so calling Dispose a second time does
            // nothing.
            if (this.MeasurementItem != null)
            {
                this.MeasurementItem.Dispose();
                this.MeasurementItem = null;
            }
            if (this.ChartImage != null)
            {
                this.ChartImage.Dispose();
                this.ChartImage = null;
            }
        }

        #endregion

        #endregion

        public ExcelReportMeasurementItem MeasurementItem { get; private set; }
        public Image ChartImage { get; set; }
    }
}
