/*
 * Builds the Excel report entry for a simple profile measurement. The tabular part is delegated to
 * ExcelReportMeasurementItemMaker, which receives the stored document, form, result list, current
 * result, result texts and 3D figures. That item is then wrapped in an
 * ExcelReportChartMeasurementItem, and the profile chart's image is attached. The constructor only
 * stores references, so all work happens when Make is called, either directly or through the
 * interface.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.SimpleProfile {
    class ExcelReportSimpleProfileItemMaker : IExcelReportItemMaker {
        private D3MeasurementDocument document;
        private IDocumentForm documentForm;
        private IMeasurementResultListController resultListControl;
        private ISimpleProfileResult currentResult;

        private IMeasurementResultText[] d3MeasResultTexts;
        private IMeasurementResultText[] d2MeasResultTexts;
        private IExcelReportD3Figure[] d3Figures;

        private SimpleProfileChartController profileChartController;

        public ExcelReportSimpleProfileItemMaker(D3MeasurementDocument document, IDocumentForm documentForm, SimpleProfileChartController profileChartController, IMeasurementResultListController resultListControl, ISimpleProfileResult currentResult,
                                                 IMeasurementResultText[] d3MeasResultTexts, IMeasurementResultText[] d2MeasResultTexts, IExcelReportD3Figure[] d3Figures) {
            this.document = document;
            this.documentForm = documentForm;
            this.resultListControl = resultListControl;
            this.currentResult = currentResult;

            this.d3MeasResultTexts = d3MeasResultTexts;
            this.d2MeasResultTexts = d2MeasResultTexts;
            this.d3Figures = d3Figures;

            this.profileChartController = profileChartController;
        }

        /// <summary>
        /// Forwards to the public Make so that callers holding only IExcelReportItemMaker get the
        /// chart item, typed as IExcelReportItem.
        /// </summary>
        IExcelReportItem IExcelReportItemMaker.Make() {
            return this.Make();
        }

        public ExcelReportChartMeasurementItem Make() {
            // Starts as null so the catch block disposes only a wrapper that was actually created.
            // If the measurement-item maker throws, resultItem is still null and the
            // null-conditional call skips Dispose.
            ExcelReportChartMeasurementItem resultItem = null;
            try {
                ExcelReportMeasurementItem measurementItem =
                    new ExcelReportMeasurementItemMaker(document, documentForm, resultListControl, currentResult, d3MeasResultTexts, d2MeasResultTexts, d3Figures).Make();

                //make excel chart item
                resultItem = new ExcelReportChartMeasurementItem(measurementItem);
                // The image is taken from the chart controller at the moment Make runs, so the
                // report shows the chart as it is then.
                resultItem.ChartImage = profileChartController.GetImage();

                return resultItem;
            }
            catch {
                // This runs, for example, when GetImage throws after the wrapper exists. The bare
                // throw that follows rethrows the original exception with its stack trace.
                resultItem?.Dispose();
                throw;
            }
        }
    }
}
