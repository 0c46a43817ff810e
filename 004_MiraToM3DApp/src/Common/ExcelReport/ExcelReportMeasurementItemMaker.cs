/*
 * Gathers what a measurement report needs at the moment Make is called. It renders the document
 * image through ExcelReportDocumentImageItemMaker using the same texts and figures, takes the
 * result list cells from the controller, and keeps the current result as given.
 */
using MiraTo.M3DUI;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    class ExcelReportMeasurementItemMaker : IExcelReportItemMaker
    {
        public ExcelReportMeasurementItemMaker(D3MeasurementDocument document, IDocumentForm documentForm, IMeasurementResultListController resultListControl, IMeasurementResult currentResult, IMeasurementResultText[] d3MeasResultTexts, IMeasurementResultText[] d2MeasResultTexts, IExcelReportD3Figure[] d3Figures = null)
        {
            this.document = document;
            this.documentForm = documentForm;
            this.resultListControl = resultListControl;
            this.currentResult = currentResult;
            this.d3MeasResultTexts = d3MeasResultTexts;
            this.d2MeasResultTexts = d2MeasResultTexts;
            this.d3Figures = d3Figures;
        }

        #region IExcelReportItemMaker メンバ

        IExcelReportItem IExcelReportItemMaker.Make()
        {
            return this.Make();
        }

        #endregion
        public ExcelReportMeasurementItem Make()
        {
            // The image is rendered first. If rendering throws, no measurement item is created,
            // and the image maker has already disposed its partial item.
            ExcelReportMeasurementItem item = new ExcelReportMeasurementItem(new ExcelReportDocumentImageItemMaker(this.document, this.documentForm, this.d3MeasResultTexts, this.d2MeasResultTexts, this.d3Figures).Make());
            // A null controller gives a null list rather than an exception.
            item.MeasurementResultList = (this.resultListControl != null) ? this.resultListControl.Cells : null;
            item.CurrentResult = this.currentResult;

            return item;
        }

        D3MeasurementDocument document;
        IDocumentForm documentForm;
        IMeasurementResultListController resultListControl;
        IMeasurementResult currentResult;
        IMeasurementResultText[] d3MeasResultTexts;
        IMeasurementResultText[] d2MeasResultTexts;
        IExcelReportD3Figure[] d3Figures;
    }
}
