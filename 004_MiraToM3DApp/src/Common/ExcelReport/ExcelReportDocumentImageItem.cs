/*
 * Carries a document's display name and its rendered image for a report. The item owns the image:
 * Dispose releases it and clears the reference, so repeat calls do nothing.
 */
using System;
using System.Drawing;

using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Excel;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    class ExcelReportDocumentImageItem : IExcelReportItem
    {
        #region IExcelReportItem メンバ

        #region IDisposable メンバ

        public void Dispose()
        {
            if (this.DocumentImage != null)
            {
                this.DocumentImage.Dispose();
                this.DocumentImage = null;
            }
        }

        #endregion
        #endregion
        public string DocumentName { get; set; }
        public Image DocumentImage { get; set; }
    }
}
