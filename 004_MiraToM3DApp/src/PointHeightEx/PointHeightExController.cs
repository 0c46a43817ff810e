/*
 * Shared base for point-height-ex measurement controllers; subclasses supply the mode, the current
 * result, the text updates and the Excel writer. The constructor builds combined 3D/2D viewer and
 * result-text renderers. Initialize subscribes to document, result, preference and command events,
 * enables the point-height drawers and sets isInitialized last; the render helpers check that
 * flag. Added results become selected, and the selection becomes the current result and decides
 * whether Add is enabled. Calibration, coordinate or digit changes update the current result and
 * its text. Uninitialize reverses Initialize and hides labels.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;
using Logging;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.PointHeightEx
{
    internal abstract class PointHeightExController : IMainMeasureController
    {
        #region ■ Member fields

        private D3MeasurementDocument document;
        private IDocumentForm documentForm;
        private ComplexedViewerControlRenderer renderer;
        private D3ViewerControlRenderer d3Renderer;
        private D2ViewerControlRenderer d2Renderer;
        private readonly ResultListCommandSet resultListCommands;
        private readonly FileCommandSet fileCommands;
        private readonly ResultCountManager resultCountManager;
        private readonly IMeasurementResultListController resultController;
        private readonly ApplicationSetting appSetting;

        private ComplexedMeasurementResultTextRenderer resultTextRenderer;
        private MeasurementResultTextSet d3ResultTextSet;
        private MeasurementResultTextSet d2ResultTextSet;

        /// <summary>
        /// Guards SuspendRender, Render and ResumeRender, so rendering is skipped outside the
        /// window between Initialize and Uninitialize.
        /// </summary>
        private bool isInitialized;

        #endregion

        protected abstract D3MeasurementMode MeasurementMode { get; }
        protected abstract IMeasurementResult CurrentResult { get; set; }

        #region ■ Constructors and destructor

        protected PointHeightExController(D3MeasurementDocument _document, ICommandSet _commands
            , IDocumentForm _documentForm, IMeasurementResultListController _resultController
            , ResultCountManager _resultCountManager, ApplicationSetting _appSetting
            , MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet)
        {
            document = _document;
            this.fileCommands = _commands.FileCommands;
            documentForm = _documentForm;
            resultCountManager = _resultCountManager;
            this.appSetting = _appSetting;
            this.resultController = _resultController;
            this.resultListCommands = _commands.ResultListCommands;
            d3ResultTextSet = _d3ResultTextSet;
            d2ResultTextSet = _d2ResultTextSet;
            // Pairs the 3D and 2D text renderers so one call reaches both; it is started in
            // Initialize with the form mode.
            resultTextRenderer = new ComplexedMeasurementResultTextRenderer(d3ResultTextSet.Renderer, d2ResultTextSet.Renderer);

            d3Renderer = new D3ViewerControlRenderer(documentForm.D3ViewerControl);
            d2Renderer = new D2ViewerControlRenderer(documentForm.D2ViewerControl);
            // Combines the two viewer renderers so suspend, resume and render calls go through one
            // object.
            this.renderer = new ComplexedViewerControlRenderer(documentForm, d3Renderer, d2Renderer);
            this.resultController = _resultController;
        }

        public virtual void Dispose()
        {
            // Removes the same handlers as Uninitialize. Removing a handler that is not attached
            // has no effect, so Dispose works whether or not Uninitialize ran first.
            this.appSetting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;

            this.resultListCommands.AddCommand.Execute -= AddCommand_Execute;

            document.Results.Added -= ResultCollection_Added;
            document.Results.Removed -= Results_Removed;
            document.Results.SelectChanged -= ResultCollection_SelectChanged;
            document.CalibrationChanged -= document_CalibrationChanged;
            document.XYCoordinateChanged -= document_XYCoordinateChanged;

            document = null;
            documentForm = null;

            this.fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;
        }

        protected D3ViewerControlRenderer D3Renderer {
            get { return this.d3Renderer; }
        }

        protected D2ViewerControlRenderer D2Renderer {
            get { return this.d2Renderer; }
        }

        protected IViewerControlRenderer Renderer {
            get { return this.renderer; }
        }

        protected ComplexedMeasurementResultTextRenderer ResultTextRenderer {
            get { return this.resultTextRenderer; }
        }

        #endregion

        #region ■ Methods

        public virtual void Initialize(IControllerInitializeParameter param)
        {
            // The result list is set to this controller's mode before any events are hooked.
            this.resultController.Initilize(MeasurementMode);

            this.resultListCommands.AddCommand.Execute += AddCommand_Execute;

            // Sets the Add command state for the current result before events start arriving.
            OnCurrentResultChanged();

            this.appSetting.Preferences.NumberOfDecimalDigitsChanged += preferences_NumberOfDecimalDigitsChanged;

            document.CalibrationChanged += document_CalibrationChanged;
            document.XYCoordinateChanged += document_XYCoordinateChanged;
            document.Results.Added += ResultCollection_Added;
            document.Results.Removed += Results_Removed;
            document.Results.SelectChanged += ResultCollection_SelectChanged;

            this.fileCommands.ExportToExcelCommand.Execute += ExportToExcelCommand_Execute;

            this.resultTextRenderer.Initialize(documentForm.Mode, d3Renderer, d2Renderer);

            // Drawers for both the ex results and the plain point-height results are enabled.
            foreach (IPointHeightExResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightExResult)))
            {
                drawer.Enabled = true;
            }
            foreach (IMeasurementResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightResult)))
            {
                drawer.Enabled = true;
            }

            // Set last, so the render helpers stay inactive while setup runs.
            isInitialized = true;
        }

        public virtual void Uninitialize()
        {
            // Cleared first, so nothing renders while handlers and renderers are torn down.
            isInitialized = false;

            this.fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;

            this.appSetting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;

            document.CalibrationChanged -= document_CalibrationChanged;
            document.XYCoordinateChanged -= document_XYCoordinateChanged;
            document.Results.Added -= ResultCollection_Added;
            document.Results.Removed -= Results_Removed;
            document.Results.SelectChanged -= ResultCollection_SelectChanged;

            this.resultListCommands.AddCommand.Execute -= AddCommand_Execute;

            resultTextRenderer.Uninitialize();

            this.resultController.Uninitialize();

            foreach (IPointHeightExResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightExResult)))
            {
                drawer.Enabled = false;
            }
            foreach (IMeasurementResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightResult)))
            {
                drawer.Enabled = false;
            }

            // Hides the labels of both result types in the views the form shows.
            SetMeasurementLabelVisible(false);
        }

        /// <summary>
        /// Builds a report item maker from the current result and both views' texts, hands it with
        /// the subclass's writer to the invoker, and returns the invoker's success flag; the Excel
        /// command handler shows a message on false.
        /// </summary>
        public bool ExportToExcel()
        {
            //MakerとWriterのインスタンスの生成
            var maker = new ExcelReportMeasurementItemMaker(document, documentForm, this.resultController, CurrentResult,
                d3ResultTextSet.Texts.Texts, d2ResultTextSet.Texts.Texts, null);
            var writer = new ExcelReportMeasurementExporter(CreateExcelReportMeasurementResultWriter());

            //ExcelInvoker起動
            var invoker = new ExportExcelReportInvoker(documentForm);
            return invoker.Invoke(maker, writer);
        }

        protected abstract IExcelReportMeasurementResultWriter CreateExcelReportMeasurementResultWriter();

        protected void SetMeasurementFigureVisible(bool visible)
        {
            foreach (IPointHeightExResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightExResult)))
            {
                drawer.FigureVisible = visible;
            }
        }

        /// <summary>
        /// The ex drawers only toggle their position marker, while the plain point-height drawers
        /// are enabled or disabled as a whole.
        /// </summary>
        protected void SetMeasurementPointVisible(bool visible)
        {
            foreach (IPointHeightExResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightExResult)))
            {
                drawer.HeightMeasurementPosVisible = visible;
            }

            foreach (IMeasurementResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightResult)))
            {
                drawer.Enabled = visible;
            }
        }

        /// <summary>
        /// Only the text sets of views shown in the form mode are changed, and each set is searched
        /// for both result types.
        /// </summary>
        protected void SetMeasurementLabelVisible(bool visible)
        {
            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                foreach (IMeasurementResultTextGroup textGroup in d3ResultTextSet.Texts.GetTextGroups(typeof(PointHeightResult)))
                {
                    textGroup.Enabled = visible;
                }

                foreach (IMeasurementResultTextGroup textGroup in d3ResultTextSet.Texts.GetTextGroups(typeof(PointHeightExResult)))
                {
                    textGroup.Enabled = visible;
                }
            }

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                foreach (IMeasurementResultTextGroup textGroup in d2ResultTextSet.Texts.GetTextGroups(typeof(PointHeightResult)))
                {
                    textGroup.Enabled = visible;
                }

                foreach (IMeasurementResultTextGroup textGroup in d2ResultTextSet.Texts.GetTextGroups(typeof(PointHeightExResult)))
                {
                    textGroup.Enabled = visible;
                }
            }
        }

        protected abstract void UpdateResultText();
        protected abstract void UpdateResultValueText();

        protected void OnCurrentResultChanged()
        {
            // A null current result, or one already in the collection, disables Add.
            this.resultListCommands.AddCommand.Enabled = CurrentResult != null && !document.Results.Contains(CurrentResult);
        }

        /// <summary>
        /// Returns false, with height left at int.MinValue, when the point falls outside the usable
        /// image area or on a masked-out pixel. Otherwise it reads the height at the floored
        /// position and returns true.
        /// </summary>
        protected bool MeasurePointHeight(PointD point, out int height, out Point measurementPos)
        {
            height = int.MinValue;
            measurementPos = point.Floor();
            D3ViewerData data = document.Data;

            // 画像のサイズ
            Rectangle imageSize;
            // With the 2D view shown and clipping off, the whole image counts, built from width-1
            // and height-1; for example, 640x480 gives (0,0,639,479). In every other case,
            // including 3D-only modes, the view bounds are used.
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                if (documentForm.D2ViewerControl.Clipping)
                {
                    imageSize = data.ApplicationData.ViewBounds;
                }
                else
                {
                    imageSize = new Rectangle(0, 0, data.ModelData.ImageWidth - 1, data.ModelData.ImageHeight - 1);
                }
            }
            else
            {
                imageSize = data.ApplicationData.ViewBounds;
            }

            if (!point.Contained(imageSize))
            {
                return false;
            }

            // A null mask lets every pixel through; otherwise a false mask value rejects the
            // point.
            if (data.ModelData.MaskData != null && !data.ModelData.MaskData.GetValue(measurementPos.X, measurementPos.Y))
            {
                return false;
            }

            height = data.ModelData.HeightData.GetHeight(measurementPos);

            return true;
        }

        #endregion

        #region ■ Events

        private void ResultCollection_Added(object sender, ResultCollectionEventArgs args)
        {
            // The last item of the added batch becomes the selected result.
            document.Results.SelectedResult = args.Results[args.Results.Length - 1];
        }

        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // Only the text is refreshed here; the current result is not changed.
            ResultTextRenderer.UpdateText();
        }

        private void ResultCollection_SelectChanged(object sender, EventArgs e)
        {
            CurrentResult = document.Results.SelectedResult;
            OnCurrentResultChanged();
        }

        private void AddCommand_Execute(object sender, EventArgs e)
        {
            // Null or already stored results are ignored, matching the rule that enables the Add
            // command.
            if (CurrentResult == null)
            {
                return;
            }
            if (document.Results.Contains(CurrentResult))
            {
                return;
            }

            Type resultType = CurrentResult.GetType();
            if (resultCountManager.CanAddResult(resultType))
            {
                document.Results.Add(CurrentResult);
            }

            // Checked again after adding, so the limit message appears both when nothing could be
            // added and when this addition filled the last free slot.
            if (!resultCountManager.CanAddResult(resultType))
            {
                M3DMessageBox.Show(resultCountManager.GetMaximumDataReachedMessage(resultType), MessageResource.MessageTitle);
            }
        }

        private void ExportToExcelCommand_Execute(object sender, EventArgs e)
        {
            if (!ExportToExcel())
            {
                M3DMessageBox.Show(MessageResource.ExportExcelReportFailed);
            }
        }

        /// <summary>
        /// Returns null before Initialize. Render and ResumeRender also return early then, so the
        /// null lock is never used.
        /// </summary>
        protected object SuspendRender()
        {
            if (!isInitialized)
            {
                return null;
            }
            return renderer.SuspendRender();
        }

        protected void Render(object lockObj = null)
        {
            if (!isInitialized)
            {
                return;
            }

            try
            {
                // Without a lock it renders at once; with one it resumes the suspension taken by
                // SuspendRender. Exceptions are logged, not rethrown.
                if (lockObj == null)
                {
                    renderer.Render();
                }
                else
                {
                    renderer.ResumeRender(lockObj);
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
            }
        }

        protected void ResumeRender(object lockObj)
        {
            if (!isInitialized)
            {
                return;
            }

            renderer.ResumeRender(lockObj);
        }

        private void preferences_NumberOfDecimalDigitsChanged(object sender, EventArgs e)
        {
            // Value text is refreshed before result text, in the same order as the calibration
            // handler.
            UpdateResultValueText();
            UpdateResultText();
        }

        private void document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            if (CurrentResult != null)
            {
                // The current result receives both new calibrations before its texts are rebuilt.
                CurrentResult.SetCalibration(e.NewXYCalibration, e.NewZCalibration);
            }

            UpdateResultValueText();
            UpdateResultText();
        }

        private void document_XYCoordinateChanged(object sender, EventArgs e)
        {
            if (CurrentResult != null)
            {
                CurrentResult.SetXYCoordinate(document.XYCoordinate);
            }

            // Only the value text is refreshed here, unlike the calibration handler, which also
            // updates the result text.
            UpdateResultValueText();
        }

        #endregion
    }
}
