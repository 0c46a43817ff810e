/*
 * Bundles the rendered document image item with the result list text and the current result for
 * one report. Only the document item is released by Dispose; the list and CurrentResult are left
 * untouched.
 */
using System;

using MiraTo.M3DApp.Excel;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.M3DProperties;

using MiraTo.D3Measurement;


namespace MiraTo.M3DApp.Common.ExcelReport
{
    class ExcelReportMeasurementItem : IExcelReportItem
    {
        public ExcelReportMeasurementItem(ExcelReportDocumentImageItem documentItem)
        {
            this.DocumentItem = documentItem;
        }

        #region IExcelReportItem メンバ

        #region IDisposable メンバ

        public void Dispose()
        {
            if (this.DocumentItem != null)
            {
                this.DocumentItem.Dispose();
                this.DocumentItem = null;
            }
        }

        #endregion

        #endregion

        public ExcelReportDocumentImageItem DocumentItem { get; private set; }
        /// <summary>
        /// This holds the controller's cells as taken by the maker, or null when the maker had no
        /// controller.
        /// </summary>
        public string[][] MeasurementResultList { get; set; }
        public IMeasurementResult CurrentResult { get; set; }
    }
}
