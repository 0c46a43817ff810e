/*
 * Runs line-intersection height measurement. The user draws segments in the 2D viewer; whenever
 * the 2D operation reports a changed intersection, the controller measures the height there, keeps
 * it as the current result, and copies the segments and measured position into the 3D operation.
 * The constructor builds the operations and result drawers, registers the drawers with the
 * document and both viewers, and applies drawing settings once. Initialize attaches event hooks
 * and the operations to the viewers the form mode shows, Uninitialize removes them, and Dispose
 * takes out what the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.PointHeight;
using MiraTo.M3DApp.PointHeightEx.LineIntersection;
using MiraTo.M3DUI;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    /// <summary>
    /// 直線交点計測
    /// </summary>
    class LineIntersectionController : PointHeightExController
    {
        private IDocumentForm documentForm;
        private D3MeasurementDocument document;
        private ILineIntersectionControl palette;
        private LineIntersectionCommandSet command;
        private D2LineIntersectionOperation d2Operation;
        private D3LineIntersectionOperation d3Operation;
        /// <summary>
        /// Live result of the current intersection; null when there is no intersection or the
        /// height could not be measured, and the value text and 3D marker follow it.
        /// </summary>
        private LineIntersectionResult currentResult;
        /// <summary>
        /// Shared visibility flags for points, figures and labels; Initialize reads them and the
        /// command handlers write them back, so the choices carry over between activations.
        /// </summary>
        private LineIntersectionState appState;
        private ApplicationSetting appSetting;

        /// <summary>
        /// Drawers for saved results, styled by SetDrawingSetting and shown in the viewers they are
        /// added to below.
        /// </summary>
        private D3LineIntersectionResultDrawer d3ResultDrawer;
        private D2LineIntersectionResultDrawer d2ResultDrawer;

        /// <summary>
        /// Constructs and wires the parts, but the intersection and command handlers are attached
        /// only in Initialize, so user actions reach this controller only while it is initialized.
        /// </summary>
        public LineIntersectionController(D3MeasurementDocument _document, MiraTo.M3DUI.ICommandSet _commands, IDocumentForm _documentForm, IMeasurementResultListController _resultController, Common.MeasurementResult.ResultCountManager _resultCountManager, ILineIntersectionControl _palette, LineIntersectionState _appState, ApplicationSetting _appSetting, MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet)
            : base(_document, _commands, _documentForm, _resultController, _resultCountManager, _appSetting, _d3ResultTextSet, _d2ResultTextSet)
        {
            this.appState = _appState;
            this.appSetting = _appSetting;
            this.document = _document;
            this.documentForm = _documentForm;
            this.palette = _palette;

            this.command = _commands.PointHeightExCommands.LineIntersectionCommands;

            // D2の結果描画デフォルト
            this.d2ResultDrawer = new D2LineIntersectionResultDrawer(this.document.Results);
            // Created disabled, so adding it to the document and viewer below draws nothing until
            // Enabled is set to true.
            this.d2ResultDrawer.Enabled = false;

            // D3の結果描画デフォルト
            this.d3ResultDrawer = new D3LineIntersectionResultDrawer(_documentForm.D3ViewerControl.Renderer, _document.Data, document.Results);
            this.d3ResultDrawer.Enabled = false;

            // ドキュメントに登録
            this.document.MeasurementResultFigureDrawers.Add(this.d2ResultDrawer);
            this.document.MeasurementResultFigureDrawers.Add(this.d3ResultDrawer);

            // ビューワに表示
            this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.d2ResultDrawer);
            this.documentForm.D3ViewerControl.Renderer.FrontModels.Add(this.d3ResultDrawer);

            // A change to the height-measurement settings reapplies every drawing style through
            // SetDrawingSetting.
            appSetting.ChangedHeightMeasurementSetting += appSetting_ChangedLineIntersectionSetting;

            // One text group per view is registered for LineIntersectionResult: label texts for 2D
            // and flag texts for 3D.
            IMeasurementResultTextGroup d2Group = new PointHeightExResultTextGroup<PointHeightExResultD2Label, LineIntersectionResult>();
            _d2ResultTextSet.Texts.AddTextGroup(d2Group);

            IMeasurementResultTextGroup d3Group = new PointHeightExResultTextGroup<PointHeightExResultD3Flag, LineIntersectionResult>();
            _d3ResultTextSet.Texts.AddTextGroup(d3Group);

            // Only the 2D operation is given the document's result list; the 3D operation just
            // displays the segments and intersection it is handed.
            this.d2Operation = new D2LineIntersectionOperation(_documentForm.D2ViewerControl, D2Renderer
                , _d2ResultTextSet.Operation, document.Results);
            this.d3Operation = new D3LineIntersectionOperation(_documentForm.D3ViewerControl, D3Renderer
                , _d3ResultTextSet.Operation);

            // Applied here so the operations and drawers have their styles before the first
            // display.
            SetDrawingSetting();
        }

        /// <summary>
        /// Removes the drawers from the viewers first, then disposes both operations and nulls
        /// their fields, so any later call that reaches them throws NullReferenceException; the
        /// base is disposed last.
        /// </summary>
        public override void Dispose()
        {
            this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.d2ResultDrawer);
            this.documentForm.D3ViewerControl.Renderer.FrontModels.Remove(this.d3ResultDrawer);

            // The handler is removed before Dispose, so the disposed operation no longer keeps a
            // reference to this controller.
            this.d2Operation.IntersectionChanged -= d2Operation_IntersectionChanged;
            this.d2Operation.Dispose();
            this.d2Operation = null;
            this.d3Operation.Dispose();
            this.d3Operation = null;

            this.d3ResultDrawer.Dispose();
            this.document.Data.ModelData.Change -= ModelData_Change;
            appSetting.ChangedHeightMeasurementSetting -= appSetting_ChangedLineIntersectionSetting;

            base.Dispose();
        }

        /// <summary>
        /// 測定モード
        /// </summary>
        protected override D3MeasurementMode MeasurementMode
        {
            get { return D3MeasurementMode.LineIntersection; }
        }

        /// <summary>
        /// 測定結果
        /// </summary>
        protected override IMeasurementResult CurrentResult
        {
            get { return this.currentResult; }
            set
            {
                if (value is LineIntersectionResult)
                {
                    currentResult = (LineIntersectionResult)value;
                    // Detached while clearing, so that any IntersectionChanged raised by
                    // ClearSegments does not run the handler, which would overwrite the result
                    // just assigned and deselect the document's result.
                    this.d2Operation.IntersectionChanged -= d2Operation_IntersectionChanged;
                    // Render is suspended so the three clears give one redraw. The finally block
                    // reattaches the handler and resumes rendering even if a clear throws.
                    object state = base.SuspendRender();
                    try
                    {
                        this.d2Operation.ClearSegments();
                        this.d3Operation.Segments = null;
                        this.d3Operation.Intersection = null;
                    }
                    finally
                    {
                        this.d2Operation.IntersectionChanged += d2Operation_IntersectionChanged;
                        base.ResumeRender(state);
                    }

                    // Shows the newly assigned result's X, Y and height on the palette.
                    this.UpdateResultValueText();
                }

            }
        }

        /// <summary>
        /// コントローラ立ち上げ時の初期化
        /// </summary>
        /// <param name="param"></param>
        public override void Initialize(IControllerInitializeParameter param)
        {
            base.Initialize(param);

            // Attached here and removed in Uninitialize, so intersection changes reach this
            // controller only while it is active.
            this.d2Operation.IntersectionChanged += d2Operation_IntersectionChanged;

            // The check marks are restored from the shared state before any handler is attached.
            this.command.AllMeasurementPointVisibleCommand.Checked = appState.MeasurementResultPointVisible;
            this.command.AllMeasurementFigureVisibleCommand.Checked = appState.MeasurementResultFigureVisible;
            this.command.LabelVisibleCommand.Checked = appState.MeasurementResultLabelVisible;

            // 表示制御
            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                this.documentForm.D3ViewerControl.SetOperation(this.d3Operation);
                this.d3Operation.Segments = d2Operation.Segments;
                if (this.d2Operation.Segments.Length == 0 || this.currentResult == null)
                {
                    this.d3Operation.Intersection = null;
                }
                else
                {
                    this.d3Operation.Intersection = this.currentResult.Intersection.HeightMeasurementPosition;
                }
            }
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                // Snapping in 2D follows point visibility, as in
                // AllMeasurementPointVisibleCommand_Execute.
                this.d2Operation.Snapping = appState.MeasurementResultPointVisible;
                this.documentForm.D2ViewerControl.SetOperation(this.d2Operation);
            }
            command.LabelVisibleCommand.Execute += LabelVisibleCommand_Execute;
            command.ClearLinesCommand.Execute += ClearLinesCommand_Execute;
            command.SettingCommand.Execute += SettingCommand_Execute;
            command.AllMeasurementFigureVisibleCommand.Execute += AllMeasurementFigureVisibleCommand_Execute;
            command.AllMeasurementPointVisibleCommand.Execute += AllMeasurementPointVisibleCommand_Execute;
            // The point-visibility command changes 2D snapping, so it is enabled only when the 2D
            // view is shown.
            command.AllMeasurementPointVisibleCommand.Enabled = D3DocumentFormModeExtend.IsShowD2(documentForm.Mode);

            SetMeasurementPointVisible(appState.MeasurementResultPointVisible);
            SetMeasurementFigureVisible(appState.MeasurementResultFigureVisible);
            // The 2D operation keeps its own copy of the figure flag, and it is set beside the
            // base call here and in the figure command.
            this.d2Operation.ResultFigureVisible = appState.MeasurementResultFigureVisible;
            SetMeasurementLabelVisible(appState.MeasurementResultLabelVisible);

            // A model-data change recomputes the intersection through ModelData_Change, so the
            // height follows the new data.
            this.document.Data.ModelData.Change += ModelData_Change;
            appSetting.ChangedLineIntersectionSetting += appSetting_ChangedLineIntersectionSetting;

            // 表示前に状態を更新
            this.d2Operation.UpdateIntersection();
            OnCurrentResultChanged();
            UpdateResultText();
            this.Render(null);



        }

        /// <summary>
        /// Undoes Initialize. The operations are detached from the viewers the form mode shows at
        /// this point, so the mode has to match the one used in Initialize for both viewers to be
        /// cleared.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();

            this.d2Operation.IntersectionChanged -= d2Operation_IntersectionChanged;

            this.document.Data.ModelData.Change -= ModelData_Change;
            command.LabelVisibleCommand.Execute -= LabelVisibleCommand_Execute;
            command.ClearLinesCommand.Execute -= ClearLinesCommand_Execute;
            command.SettingCommand.Execute -= SettingCommand_Execute;
            command.AllMeasurementFigureVisibleCommand.Execute -= AllMeasurementFigureVisibleCommand_Execute;
            command.AllMeasurementPointVisibleCommand.Execute -= AllMeasurementPointVisibleCommand_Execute;
            appSetting.ChangedLineIntersectionSetting -= appSetting_ChangedLineIntersectionSetting;
            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                this.documentForm.D3ViewerControl.SetOperation(null);
            }
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                this.documentForm.D2ViewerControl.SetOperation(null);
            }
        }

        protected override IExcelReportMeasurementResultWriter CreateExcelReportMeasurementResultWriter()
        {
            return new ExcelReportLineIntersectionResultWriter();
        }

        /// <summary>
        /// Formats the current result's X, Y and height for the palette. With no result, empty
        /// strings clear the palette fields.
        /// </summary>
        protected override void UpdateResultValueText()
        {
            LineIntersectionValueText vt = new LineIntersectionValueText();
            if (this.currentResult != null)
            {
                vt.X = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.Intersection.LocationX);
                vt.Y = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.Intersection.LocationY);
                vt.Height = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.Intersection.Value);
            }
            else
            {
                vt.X = "";
                vt.Y = "";
                vt.Height = "";
            }
            palette.ShowResult(vt);
        }

        protected  override void UpdateResultText()
        {
            // Refreshes only the result texts of the LineIntersectionResult type.
            this.ResultTextRenderer.UpdateText(typeof(MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult));
        }

        #region イベントハンドラ

        /// <summary>
        /// Recomputes the 2D intersection on a model change and then repositions the 3D marker from
        /// currentResult. That result is replaced only if the recompute raises IntersectionChanged.
        /// </summary>
        private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
        {
            this.d2Operation.UpdateIntersection();
            if (this.d2Operation.Segments.Length == 0 || this.currentResult == null)
            {
                this.d3Operation.Intersection = null;
            }
            else
            {
                this.d3Operation.Intersection = this.currentResult.Intersection.HeightMeasurementPosition;
            }
        }

        /// <summary>
        /// Opens the settings dialog. Any changes come back through the settings-changed event and
        /// not through a return value.
        /// </summary>
        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            var settingController = new LineIntersectionSettingController();
            settingController.DoSetup(this.appSetting, this.Renderer);
        }

        /// <summary>
        /// Clears the segments and marker in both views in one suspended batch. The intersection
        /// handler stays attached, so if clearing raises IntersectionChanged, currentResult becomes
        /// null and the palette is cleared.
        /// </summary>
        private void ClearLinesCommand_Execute(object sender, EventArgs e)
        {
            object state = base.SuspendRender();
            try
            {
                this.d2Operation.ClearSegments();
                this.d3Operation.Segments = null;
                this.d3Operation.Intersection = null;
            }
            finally
            {
                base.Render(state);
            }
        }

        private void LabelVisibleCommand_Execute(object sender, EventArgs e)
        {
            // The command's Checked state has already been toggled when Execute fires, and it is
            // copied into the shared state, applied and rendered right away.
            this.appState.MeasurementResultLabelVisible = this.command.LabelVisibleCommand.Checked;
            SetMeasurementLabelVisible(this.appState.MeasurementResultLabelVisible);
            this.Render(null);
        }

        private void AllMeasurementFigureVisibleCommand_Execute(object sender, EventArgs e)
        {
            // Stored in the shared state and handed to the 2D operation, then applied with
            // rendering suspended so the visibility change redraws once.
            this.appState.MeasurementResultFigureVisible = this.command.AllMeasurementFigureVisibleCommand.Checked;
            this.d2Operation.ResultFigureVisible = appState.MeasurementResultFigureVisible;

            object state = base.SuspendRender();
            try
            {
                SetMeasurementFigureVisible(this.appState.MeasurementResultFigureVisible);
            }
            finally
            {
                base.ResumeRender(state);
            }
        }

        private void AllMeasurementPointVisibleCommand_Execute(object sender, EventArgs e)
        {
            // Point visibility also switches 2D snapping, so hidden points cannot be snapped to.
            this.appState.MeasurementResultPointVisible = this.command.AllMeasurementPointVisibleCommand.Checked;
            this.d2Operation.Snapping = this.appState.MeasurementResultPointVisible;

            object state = base.SuspendRender();
            try
            {
                SetMeasurementPointVisible(this.appState.MeasurementResultPointVisible);
            }
            finally
            {
                base.ResumeRender(state);
            }
        }

        private void appSetting_ChangedLineIntersectionSetting(object sender, EventArgs e)
        {
            SetDrawingSetting();
        }

        /// <summary>
        /// D2線交差操作の交差点変更イベントハンドラ。d2線交差操作で交点が変更された場合は、D3線交差操作に反映する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d2Operation_IntersectionChanged(object sender, EventArgs e)
        {
            // The previous result is kept so that the text update and notice below run only when
            // the result object actually changes.
            LineIntersectionResult beforeRes = this.currentResult;
            // A new live intersection becomes the current result, so any selected saved result is
            // deselected first.
            if (this.document.Results.SelectedResult != null)
            {
                this.document.Results.SelectedResult = null;
            }
            if (this.d2Operation.Intersection != null)
            {
                // A non-null intersection is taken to mean at least two segments exist, and the
                // first two are the measured lines.
                this.currentResult = this.Measure(d2Operation.Segments[0], d2Operation.Segments[1], this.d2Operation.Intersection.Value);
                // If the height measurement fails, Measure returns null and the 2D intersection
                // marker is hidden.
                d2Operation.IntersectionVisible = (this.currentResult != null);

            }
            else
            {
                this.currentResult = null;
            }
            // The 3D view gets the same segments and marker rules as in Initialize and is rendered
            // at once, because the 2D change does not redraw it.
            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                this.d3Operation.Segments = d2Operation.Segments;
                if (this.d2Operation.Segments.Length == 0 || this.currentResult == null)
                {
                    this.d3Operation.Intersection = null;
                }
                else
                {
                    this.d3Operation.Intersection = this.currentResult.Intersection.HeightMeasurementPosition;
                }
                this.D3Renderer.Render();
            }



            // Compares references. Measure builds a new object on each success, so each successful
            // measurement counts as a change, while null followed by null does not.
            if (beforeRes != this.currentResult)
            {
                this.UpdateResultValueText();
                this.OnCurrentResultChanged();
            }
        }
        #endregion

        /// <summary>
        /// 選択された交点から計測を行う
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <param name="intersection"></param>
        /// <returns></returns>
        private LineIntersectionResult Measure(SegmentD segment1, SegmentD segment2, PointD intersection)
        {
            // Reads the height at the intersection through the base height measurement. On
            // success, the result stores the segments together with the document's calibrations
            // and XY coordinate system as they are at that moment; on failure it returns null.
            int height;
            Point heightPosition;
            if (this.MeasurePointHeight(intersection, out height, out heightPosition))
            {
                return new LineIntersectionResult(intersection, height, heightPosition, segment1, segment2
                    , this.document.GCalibration, this.document.Calibration, this.document.XYCoordinate);
            }
            return null;
        }

        /// <summary>
        /// IntersectionOperationに描画設定をセットする
        /// </summary>
        private void SetDrawingSetting()
        {
            // 直線・マーカー設定（選択なし、ありで扱いが違う所に注意）
            this.d2Operation.SetDrawingSetting(appSetting.LineIntersection.SelectedLineDrawingSetting, appSetting.HeightMeasurement.SelectedPointDrawing);
            this.d3Operation.SetDrawingSetting(appSetting.LineIntersection.SelectedLineDrawingSetting, appSetting.HeightMeasurement.SelectedPointDrawing);

            // 結果の表示用設定の更新
            this.d2ResultDrawer.LineDrawingSetting = appSetting.LineIntersection.LineDrawingSetting;
            this.d2ResultDrawer.IntersectionDrawingSetting = appSetting.HeightMeasurement.PointDrawing;
            this.d2ResultDrawer.SelectedLineDrawingSetting = appSetting.LineIntersection.SelectedLineDrawingSetting;
            this.d2ResultDrawer.SelectedIntersectionDrawingSetting = appSetting.HeightMeasurement.SelectedPointDrawing;

            this.d3ResultDrawer.LineDrawingSetting = appSetting.LineIntersection.LineDrawingSetting;
            this.d3ResultDrawer.IntersectionDrawingSetting = appSetting.HeightMeasurement.PointDrawing;
            this.d3ResultDrawer.SelectedLineDrawingSetting = appSetting.LineIntersection.SelectedLineDrawingSetting;
            this.d3ResultDrawer.SelectedIntersectionDrawingSetting = appSetting.HeightMeasurement.SelectedPointDrawing;
        }
    }
}
