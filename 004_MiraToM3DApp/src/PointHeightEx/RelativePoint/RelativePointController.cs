/*
 * Measures the height at a point offset from a base point. The base point is the selected
 * point-height result, and the X/Y offset is entered on the palette in calibration units. The
 * constructor registers the D2/D3 result drawers, result text groups and viewer operations.
 * Initialize wires commands and settings, restores the offset, takes the base point and measures;
 * Uninitialize undoes this, and Dispose undoes the registrations. Each change of base point,
 * offset or model data re-runs Measure, then refreshes the palette text and the point held by the
 * viewer operations.
 */
namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
    using System;
    using MiraTo.D2Model;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.PointHeight;
    using MiraTo.D3Measurement.PointHeightEx;
    using MiraTo.D3Viewer.Core;
    using MiraTo.D3Viewer.Core.D3Model;
    using MiraTo.M3DApp.Common;
    using MiraTo.M3DApp.Common.ExcelReport;
    using MiraTo.M3DApp.Common.MeasurementResult;
    using MiraTo.M3DUI;
    using MiraTo.M3DUI.PointHeightEx.RelativePoint;

    /// <summary>
    /// 相対点計測のコントローラです。
    /// </summary>
    internal class RelativePointController : PointHeightExController
    {
        private IDocumentForm documentForm;
        private D3MeasurementDocument document;
        private IRelativePointControl palette;
        private RelativePointCommandSet command;
        private D2RelativePointOperation d2Operation;
        private D3RelativePointOperation d3Operation;
        /// <summary>
        /// This holds the result that the offset is measured from, either an IPointHeightExResult
        /// or a PointHeightResult, or null when neither is selected.
        /// </summary>
        private IMeasurementResult basePoint;
        /// <summary>
        /// This holds the result of the latest Measure; it is null when there is no base point or
        /// the height could not be measured at the offset point.
        /// </summary>
        private RelativePointResult currentResult;
        private RelativePointState appState;
        private ApplicationSetting appSetting;
        private D3RelativePointResultDrawer d3ResultDrawer;
        private D2RelativePointResultDrawer d2ResultDrawer;
        /// <summary>
        /// This is true only between the end of Initialize and the start of Uninitialize, and it
        /// makes ModelData_Change ignore model changes outside that window.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_document">Document。</param>
        /// <param name="_commands">コマンドセット。</param>
        /// <param name="_documentForm">ドキュメントフォーム。</param>
        /// <param name="_resultController">計測結果リストコントローラー。</param>
        /// <param name="_resultCountManager">計測結果数管理クラス。</param>
        /// <param name="_palette">パレット。</param>
        /// <param name="_appState">アプリケーション状態。</param>
        /// <param name="_appSetting">アプリケーション設定。</param>
        /// <param name="_d3ResultTextSet">D3表示用計測結果テキストセット。</param>
        /// <param name="_d2ResultTextSet">D2表示用計測結果テキストセット。</param>
        public RelativePointController(
            D3MeasurementDocument _document,
            ICommandSet _commands,
            IDocumentForm _documentForm,
            IMeasurementResultListController _resultController,
            ResultCountManager _resultCountManager,
            IRelativePointControl _palette,
            RelativePointState _appState,
            ApplicationSetting _appSetting,
            MeasurementResultTextSet _d3ResultTextSet,
            MeasurementResultTextSet _d2ResultTextSet)
            : base(_document, _commands, _documentForm, _resultController, _resultCountManager, _appSetting, _d3ResultTextSet, _d2ResultTextSet)
        {
            this.appState = _appState;
            this.appSetting = _appSetting;
            this.document = _document;
            this.documentForm = _documentForm;
            this.palette = _palette;
            this.command = _commands.PointHeightExCommands.RelativePointCommands;

            // Both drawers start disabled. They are registered with the document's figure-drawer
            // list and with the D2 model manager and D3 front models, and Dispose removes them
            // from the two viewers.
            this.d2ResultDrawer = new D2RelativePointResultDrawer(this.document.Results);
            this.d2ResultDrawer.Enabled = false;
            this.d3ResultDrawer = new D3RelativePointResultDrawer(_documentForm.D3ViewerControl.Renderer, _document.Data, this.document.Results);
            this.d3ResultDrawer.Enabled = false;
            this.document.MeasurementResultFigureDrawers.Add(this.d2ResultDrawer);
            this.document.MeasurementResultFigureDrawers.Add(this.d3ResultDrawer);
            this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.d2ResultDrawer);
            this.documentForm.D3ViewerControl.Renderer.FrontModels.Add(this.d3ResultDrawer);

            // These text groups give RelativePointResult entries D2 labels and D3 flags in the
            // shared result text sets.
            IMeasurementResultTextGroup d2Group = new PointHeightExResultTextGroup<PointHeightExResultD2Label, RelativePointResult>();
            _d2ResultTextSet.Texts.AddTextGroup(d2Group);
            IMeasurementResultTextGroup d3Group = new PointHeightExResultTextGroup<PointHeightExResultD3Flag, RelativePointResult>();
            _d3ResultTextSet.Texts.AddTextGroup(d3Group);

            this.d2Operation = new D2RelativePointOperation(_documentForm.D2ViewerControl, base.D2Renderer, _d2ResultTextSet.Operation, this.document.Results);
            this.d3Operation = new D3RelativePointOperation(_documentForm.D3ViewerControl, base.D3Renderer, _d3ResultTextSet.Operation);

            // This handler is attached for the controller's whole lifetime and removed in Dispose,
            // unlike the handlers that Initialize and Uninitialize attach and remove.
            appSetting.ChangedHeightMeasurementSetting += appSetting_ChangedHeightMeasurementSetting;
        }

        /// <summary>
        /// 計測モードを取得します。
        /// </summary>
        protected override D3MeasurementMode MeasurementMode => D3MeasurementMode.RelativePoint;

        /// <summary>
        /// このオブジェクトで使用しているリソースをすべて解放します。
        /// </summary>
        public override void Dispose()
        {
            // This repeats the detach done in Uninitialize; removing a handler that is not
            // attached has no effect on a standard event, so disposal works whether or not
            // Uninitialize ran.
            this.document.Data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
            this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.d2ResultDrawer);
            this.documentForm.D3ViewerControl.Renderer.FrontModels.Remove(this.d3ResultDrawer);
            this.d2Operation.Dispose();
            this.d2Operation = null;
            this.d3Operation.Dispose();
            this.d3Operation = null;
            this.d3ResultDrawer.Dispose();
            appSetting.ChangedHeightMeasurementSetting -= appSetting_ChangedHeightMeasurementSetting;
            base.Dispose();
        }

        /// <summary>
        /// 現在の計測結果を取得または設定します。
        /// </summary>
        protected override IMeasurementResult CurrentResult
        {
            get => this.currentResult;
            set
            {
                // The incoming value is treated as a candidate base point, and setting the current
                // base point again does nothing.
                if (this.basePoint == value)
                {
                    return;
                }

                // A point-height result of either kind becomes the base point. Any other value
                // clears an existing base point, which still triggers a re-measure to null. If
                // there was no base point, nothing changes and the method returns without
                // redrawing.
                if (value is IPointHeightExResult || value is PointHeightResult)
                {
                    this.basePoint = value;
                }
                else if (this.basePoint != null)
                {
                    this.basePoint = null;
                }
                else
                {
                    return;
                }

                this.currentResult = this.Measure();
                this.UpdateResultValueText();

                // Only the point update is wrapped in SuspendRender/ResumeRender; the measure and
                // text update happen before it.
                var state = this.SuspendRender();
                try
                {
                    this.UpdateRelatevePointDrawing();
                }
                finally
                {
                    this.ResumeRender(state);
                }
            }
        }

        /// <summary>
        /// 指定したパラメーターで初期化します。
        /// </summary>
        /// <param name="param">パラメーター。</param>
        public override void Initialize(IControllerInitializeParameter param)
        {
            // The base class is initialized first, and the relative-point handlers are attached
            // after it.
            base.Initialize(param);

            this.document.CalibrationChanged += new CalibrationChangedEventHandler(this.document_CalibrationChanged);
            this.document.Data.ModelData.Change += new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
            this.appSetting.Preferences.NumberOfDecimalDigitsChanged += this.Preferences_NumberOfDecimalDigitsChanged;
            this.appSetting.RelativePoint.DrawingSettingChanged += this.RelativePoint_DrawingSettingChanged;

            // The checked states are restored from appState before the Execute handlers are
            // attached.
            this.command.LabelVisibleCommand.Checked = this.appState.MeasurementResultLabelVisible;
            this.command.AllMeasurementFigureVisibleCommand.Checked = this.appState.MeasurementResultFigureVisible;
            this.command.AllMeasurementPointVisibleCommand.Checked = this.appState.MeasurementResultPointVisible;
            this.command.SettingCommand.Execute += new EventHandler(this.SettingCommand_Execute);
            this.command.LabelVisibleCommand.Execute += new EventHandler(this.LabelVisibleCommand_Execute);
            this.command.AllMeasurementFigureVisibleCommand.Execute += new EventHandler(this.AllMeasurementFigureVisibleCommand_Execute);
            this.command.AllMeasurementPointVisibleCommand.Execute += new EventHandler(this.AllMeasurementPointVisibleCommand_Execute);

            this.command.RelativePositionXCommand.Execute += new EventHandler(this.RelativePositionCommand_Execute);
            this.command.RelativePositionYCommand.Execute += new EventHandler(this.RelativePositionCommand_Execute);
            // This runs after the RelativePositionX/Y handlers are attached; it detaches and
            // reattaches them itself while it loads the saved offset into the commands.
            this.SetupRelativePositionControl();

            if (documentForm.Mode.IsShowD3())
            {
                this.documentForm.D3ViewerControl.SetOperation(this.d3Operation);
            }
            if (documentForm.Mode.IsShowD2())
            {
                // Snapping in the D2 operation follows point visibility, the same coupling
                // AllMeasurementPointVisibleCommand_Execute keeps.
                this.d2Operation.Snapping = appState.MeasurementResultPointVisible;
                this.documentForm.D2ViewerControl.SetOperation(this.d2Operation);
            }
            // Point visibility can only be toggled when the D2 view is shown.
            this.command.AllMeasurementPointVisibleCommand.Enabled = this.documentForm.Mode.IsShowD2();

            this.SetMeasurementPointVisible(this.appState.MeasurementResultPointVisible);
            this.SetMeasurementFigureVisible(this.appState.MeasurementResultFigureVisible);
            this.SetMeasurementLabelVisible(this.appState.MeasurementResultLabelVisible);
            this.SetDrawingSetting();

            // The base point is taken from the current selection directly rather than through the
            // CurrentResult setter, so Initialize always measures and redraws even when the
            // selection is not a point result.
            var result = this.document.Results.SelectedResult;
            if (result is IPointHeightExResult || result is PointHeightResult)
            {
                this.basePoint = result;
            }
            else
            {
                this.basePoint = null;
            }
            this.currentResult = this.Measure();
            this.OnCurrentResultChanged();
            this.UpdateResultValueText();
            this.UpdateRelatevePointDrawing();
            // The flag is set last, so model-data changes raised while initializing do not start
            // an extra measure.
            this.initialized = true;
        }

        /// <summary>
        /// 初期化を解除します。
        /// </summary>
        public override void Uninitialize()
        {
            // The flag is cleared before anything is detached, so a model change that arrives
            // during teardown is ignored.
            this.initialized = false;

            base.Uninitialize();
            this.document.CalibrationChanged -= new CalibrationChangedEventHandler(this.document_CalibrationChanged);
            this.document.Data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
            this.appSetting.Preferences.NumberOfDecimalDigitsChanged -= this.Preferences_NumberOfDecimalDigitsChanged;
            this.appSetting.RelativePoint.DrawingSettingChanged -= this.RelativePoint_DrawingSettingChanged;
            this.command.SettingCommand.Execute -= new EventHandler(this.SettingCommand_Execute);
            this.command.AllMeasurementFigureVisibleCommand.Execute -= new EventHandler(this.AllMeasurementFigureVisibleCommand_Execute);
            this.command.AllMeasurementPointVisibleCommand.Execute -= new EventHandler(this.AllMeasurementPointVisibleCommand_Execute);
            this.command.LabelVisibleCommand.Execute -= new EventHandler(this.LabelVisibleCommand_Execute);
            this.command.RelativePositionXCommand.Execute -= new EventHandler(this.RelativePositionCommand_Execute);
            this.command.RelativePositionYCommand.Execute -= new EventHandler(this.RelativePositionCommand_Execute);

            if (documentForm.Mode.IsShowD3())
            {
                this.documentForm.D3ViewerControl.SetOperation(null);
            }
            if (documentForm.Mode.IsShowD2())
            {
                this.documentForm.D2ViewerControl.SetOperation(null);
            }

            // Dropping both results means the next Initialize starts from the selection again
            // rather than from a stale base point.
            this.basePoint = null;
            this.currentResult = null;
        }

        /// <summary>
        /// 計測結果出力用ExcelWriterを作成します。
        /// </summary>
        /// <returns>計測結果出力用ExcelWriter。</returns>
        protected override IExcelReportMeasurementResultWriter CreateExcelReportMeasurementResultWriter()
        {
            return new ExcelReportRelativePointResultWriter();
        }

        /// <summary>
        /// 計測結果値の表示を更新します。
        /// </summary>
        protected override void UpdateResultValueText()
        {
            RelativePointValueText text = new RelativePointValueText();
            // With no result, the palette is cleared with empty strings instead of keeping the
            // previous values.
            if (this.currentResult != null)
            {
                text.Height = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.PointHeight.Value);
                text.X = MeasurementValueStringMaker.GetMeasurementString(currentResult.PointHeight.LocationX);
                text.Y = MeasurementValueStringMaker.GetMeasurementString(currentResult.PointHeight.LocationY);
            }
            else
            {
                text.Height = "";
                text.X = "";
                text.Y = "";
            }
            this.palette.ShowResult(text);
        }

        /// <summary>
        /// 計測結果における表示テキストを更新します。
        /// </summary>
        protected override void UpdateResultText()
        {
            //  計測結果ごとに、表示物を更新する
            ResultTextRenderer.UpdateText(typeof(PointHeightResult));
            // Texts of both point-height result types are refreshed, since either can be a base
            // point.
            ResultTextRenderer.UpdateText(typeof(PointHeightExResult));
        }

        /// <summary>
        /// ModelDataChangedイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
        {
            if (this.initialized)
            {
                // A model change can change the height at the same offset position, so the result
                // is measured again without changing the base point.
                this.currentResult = this.Measure();
                this.OnCurrentResultChanged();
                this.UpdateResultValueText();

                var state = this.SuspendRender();
                try
                {
                    this.UpdateRelatevePointDrawing();
                }
                finally
                {
                    this.ResumeRender(state);
                }
            }
        }

        /// <summary>
        /// Documentの校正値変更通知を受け取った時に呼ばれるハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            // A calibration change changes the units and the image size in units, so the ranges,
            // increment and unit labels are rebuilt and the saved offset is loaded again.
            this.SetupRelativePositionControl();
        }

        /// <summary>
        /// Preferences.NumberOfDecimalDigitsChangedイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void Preferences_NumberOfDecimalDigitsChanged(object sender, EventArgs e)
        {
            // Only the displayed precision changes; the offset values are not rounded again here.
            this.command.RelativePositionXCommand.DecimalPlaces = this.appSetting.Preferences.NumberOfDecimalDigits;
            this.command.RelativePositionYCommand.DecimalPlaces = this.appSetting.Preferences.NumberOfDecimalDigits;
        }

        /// <summary>
        /// ApplicationSetting.ChangedHeightMeasurementSettingイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void appSetting_ChangedHeightMeasurementSetting(object sender, EventArgs e)
        {
            this.SetDrawingSetting();
        }

        /// <summary>
        /// 相対点計測設定実行時の処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            RelativePointSettingController controller = new RelativePointSettingController();
            // The setting dialog edits appSetting directly, and the resulting change events reach
            // SetDrawingSetting through the handlers attached here.
            controller.DoSetup(this.appSetting, this.Renderer);
        }

        /// <summary>
        /// 全ての計測結果ラベルを表示/非表示のコマンドが実行された際の処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void LabelVisibleCommand_Execute(object sender, EventArgs e)
        {
            this.appState.MeasurementResultLabelVisible = this.command.LabelVisibleCommand.Checked;
            this.SetMeasurementLabelVisible(this.appState.MeasurementResultLabelVisible);
            // The label toggle renders at once instead of suspending and resuming around the
            // change.
            this.Render();
        }

        /// <summary>
        /// 全ての計測結果の図を表示/非表示のコマンドが実行された際の処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void AllMeasurementFigureVisibleCommand_Execute(object sender, EventArgs e)
        {
            this.appState.MeasurementResultFigureVisible = this.command.AllMeasurementFigureVisibleCommand.Checked;
            var state = this.SuspendRender();
            try
            {
                this.SetMeasurementFigureVisible(this.appState.MeasurementResultFigureVisible);
            }
            finally
            {
                this.ResumeRender(state);
            }
        }

        /// <summary>
        /// 計測点を計測結果の点を表示/非表示のコマンドが実行された際の処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void AllMeasurementPointVisibleCommand_Execute(object sender, EventArgs e)
        {
            this.appState.MeasurementResultPointVisible = this.command.AllMeasurementPointVisibleCommand.Checked;
            // Snapping is switched together with point visibility, so hidden points cannot be
            // snapped to.
            this.d2Operation.Snapping = appState.MeasurementResultPointVisible;
            var state = this.SuspendRender();
            try
            {
                this.SetMeasurementPointVisible(this.appState.MeasurementResultPointVisible);
            }
            finally
            {
                this.ResumeRender(state);
            }
        }

        /// <summary>
        /// 相対点の描画設定変更通知を受け取った時に呼ばれるハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void RelativePoint_DrawingSettingChanged(object sender, EventArgs e)
        {
            this.SetDrawingSetting();
        }

        /// <summary>
        /// ・相対座標変更時の処理を行います。
        /// ・相対点の設定値を保持
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void RelativePositionCommand_Execute(object sender, EventArgs e)
        {
            // Both offsets are saved together with the current calibration unit string, so
            // SetupRelativePositionControl can convert them if the calibration unit changes later.
            this.appSetting.RelativePoint.RelativePositionX = (double)this.command.RelativePositionXCommand.Value;
            this.appSetting.RelativePoint.RelativePositionY = (double)this.command.RelativePositionYCommand.Value;
            this.appSetting.RelativePoint.RelativePositionUnit = this.document.Calibration.UnitString;

            if (this.basePoint != null)
            {
                RelativePointResult result = this.Measure();
                // When both the new and the old result are null, there is nothing on screen to
                // update and rendering is skipped.
                if (result == null && this.currentResult == null)
                {
                    return;
                }

                this.currentResult = result;
                this.OnCurrentResultChanged();
                this.UpdateResultValueText();
                this.UpdateRelatevePointDrawing();
                this.Render();
            }
        }

        /// <summary>
        /// 描画設定を各描画オブジェクトに反映します。
        /// </summary>
        private void SetDrawingSetting()
        {
            // Result drawers draw stored relative points with the HeightMeasurement point
            // settings, while the live operations use RelativePoint's drawing setting for the
            // point being placed, and the D2 operation also gets HeightMeasurement's
            // selected-point setting.
            this.d2ResultDrawer.RelativePointDrawingSetting = this.appSetting.HeightMeasurement.PointDrawing;
            this.d2ResultDrawer.SelectedRelativePointDrawingSetting = this.appSetting.HeightMeasurement.SelectedPointDrawing;
            this.d3ResultDrawer.RelativePointDrawingSetting = this.appSetting.HeightMeasurement.PointDrawing;
            this.d3ResultDrawer.SelectedRelativePointDrawingSetting = this.appSetting.HeightMeasurement.SelectedPointDrawing;

            this.d2Operation.SetDrawingSetting(
                this.appSetting.RelativePoint.RelativePointDrawingSetting,
                this.appSetting.HeightMeasurement.SelectedPointDrawing);
            this.d3Operation.SetDrawingSetting(
                this.appSetting.RelativePoint.RelativePointDrawingSetting);
        }

        /// <summary>
        /// 基準点から相対位置（XY キャリブレーションの単位で、座標系の向き: 原点が左上でなければ Y は上向き）
        /// にある点の高さを計測します。基準点がないとき、またはその点で高さを測れないときは null です。
        /// </summary>
        private RelativePointResult Measure()
        {
            // Both result kinds reduce to a PointD image position; a PointHeightResult location is
            // copied field by field into a new PointD.
            PointD basePosition;
            if (this.basePoint is IPointHeightExResult)
            {
                basePosition = ((IPointHeightExResult)this.basePoint).PointHeight.Location;
            }
            else if (this.basePoint is PointHeightResult)
            {
                var location = ((PointHeightResult)this.basePoint).Location;
                basePosition = new PointD(location.X, location.Y);
            }
            else
            {
                return null;
            }

            // The offsets are in calibration units, and dividing by Slope (units per pixel) turns
            // them into pixels. For example, with slope 0.1 and offset (-0.5, 0.2), dx is -5 and
            // dy is 2. From base (100, 50) that gives (95, 52) with a top-left origin, or (95, 48)
            // once dy is negated for any other origin.
            double relativePositionX = (double)this.command.RelativePositionXCommand.Value;
            double relativePositionY = (double)this.command.RelativePositionYCommand.Value;
            double slope = this.document.Calibration.Slope;
            // The offset in pixels is rounded to 6 places: through a float slope (0.1 is 0.100000001490116) an offset of
            // a whole number of pixels falls just short of it and would be floored to the pixel before.
            double dx = Math.Round(relativePositionX / slope, 6);
            double dy = Math.Round(relativePositionY / slope, 6);
            // Image Y grows downward, so for any other origin the entered Y is negated to keep
            // positive Y meaning up in the shown coordinate system. A null XYCoordinate is treated
            // like a top-left origin.
            if (this.document.XYCoordinate != null && this.document.XYCoordinate.Origin != ImageOrigin.TopLeft)
            {
                dy = -dy;
            }
            var point = new PointD(basePosition.X + dx, basePosition.Y + dy);

            int height;
            System.Drawing.Point heightPosition;
            // When the height cannot be measured at the offset point, the result is null; the
            // palette is then cleared and the relative point is removed from the views.
            if (!this.MeasurePointHeight(point, out height, out heightPosition))
            {
                return null;
            }
            // The point keeps the fractional position, while height and heightPosition come from
            // MeasurePointHeight at that position.
            var pointHeight = new PointHeightExPoint(point, height, heightPosition, this.document.GCalibration, this.document.Calibration, this.document.XYCoordinate);
            return new RelativePointResult(this.basePoint, relativePositionX, relativePositionY, pointHeight);
        }

        /// <summary>
        /// 相対点の図形を更新します。
        /// </summary>
        private void UpdateRelatevePointDrawing()
        {
            // Each view's operation is updated only when the form mode shows that view. The D3
            // side takes the point's HeightMeasurementPosition and the D2 side its Location, and
            // null removes the point.
            if (documentForm.Mode.IsShowD3())
            {
                if (this.currentResult == null)
                {
                    this.d3Operation.RelativePoint = null;
                }
                else
                {
                    this.d3Operation.RelativePoint = this.currentResult.Point.HeightMeasurementPosition;
                }
            }
            if (documentForm.Mode.IsShowD2())
            {
                if (this.currentResult == null)
                {
                    this.d2Operation.RelativePoint = null;
                }
                else
                {
                    this.d2Operation.RelativePoint = this.currentResult.Point.Location;
                }
            }
        }

        /// <summary>
        /// 相対点のパレットのコントロール制御を設定します。
        /// </summary>
        private void SetupRelativePositionControl()
        {
            // The handlers are detached so that the value assignments below cannot run
            // RelativePositionCommand_Execute, which would write half-updated values back into
            // appSetting; the finally block reattaches them even if this throws.
            command.RelativePositionXCommand.Execute -= RelativePositionCommand_Execute;
            command.RelativePositionYCommand.Execute -= RelativePositionCommand_Execute;
            try
            {
                MiraTo.D3Measurement.Calibration calibration = this.document.Calibration;
                // The image size is converted from pixels to calibration units, and each axis
                // allows offsets from minus to plus that size.
                double brivoviaWidth = calibration.GetCalibValue(this.document.Data.ModelData.ImageWidth);
                double brivoviaHeight = calibration.GetCalibValue(this.document.Data.ModelData.ImageHeight);

                // Each value is reset to 0, which lies inside the symmetric range set next, before
                // the range changes.
                this.command.RelativePositionXCommand.Value = 0;
                this.command.RelativePositionYCommand.Value = 0;
                this.command.RelativePositionXCommand.Minimum = (decimal)-brivoviaWidth;
                this.command.RelativePositionXCommand.Maximum = (decimal)brivoviaWidth;
                this.command.RelativePositionYCommand.Minimum = (decimal)-brivoviaHeight;
                this.command.RelativePositionYCommand.Maximum = (decimal)brivoviaHeight;

                double relativePositionX = appSetting.RelativePoint.RelativePositionX;
                double relativePositionY = appSetting.RelativePoint.RelativePositionY;
                // An offset saved under another unit is converted to the current one, for example
                // from a saved unit of mm to a current unit of µm. With no saved unit string, the
                // numbers are used as they are.
                if (!string.IsNullOrEmpty(appSetting.RelativePoint.RelativePositionUnit))
                {
                    CalibrationUnit unit = MiraTo.D3Measurement.Calibration.ParseUnit(appSetting.RelativePoint.RelativePositionUnit);
                    if (calibration.Unit != unit)
                    {
                        relativePositionX = MiraTo.D3Measurement.Calibration.Convert(relativePositionX, unit, calibration.Unit);
                        relativePositionY = MiraTo.D3Measurement.Calibration.Convert(relativePositionY, unit, calibration.Unit);
                    }
                }
                // The saved offset is clamped to the image size in units; for example, with a
                // width of 64.0, a saved X of 100 becomes 64 and -100 becomes -64.
                this.command.RelativePositionXCommand.Value = (decimal)Math.Max(Math.Min(relativePositionX, brivoviaWidth), -brivoviaWidth);
                this.command.RelativePositionYCommand.Value = (decimal)Math.Max(Math.Min(relativePositionY, brivoviaHeight), -brivoviaHeight);

                this.command.RelativePositionXCommand.DecimalPlaces = appSetting.Preferences.NumberOfDecimalDigits;
                this.command.RelativePositionYCommand.DecimalPlaces = appSetting.Preferences.NumberOfDecimalDigits;

                // The spin increment is the power of ten at or below one pixel's size; for
                // example, slope 0.25 gives log10 -0.60, which floors to -1 and an increment of
                // 0.1, and slope 3 gives 0.48, which floors to 0 and an increment of 1.
                double order = Math.Log10(calibration.Slope);
                this.command.RelativePositionXCommand.Increment = (decimal)Math.Pow(10, (int)Math.Floor(order));
                this.command.RelativePositionYCommand.Increment = this.command.RelativePositionXCommand.Increment;

                // Both axes show the calibration's unit string, which is the same string
                // RelativePositionCommand_Execute saves with the offset.
                this.palette.RelativePositionXUnit = calibration.UnitString;
                this.palette.RelativePositionYUnit = calibration.UnitString;
            }
            finally
            {
                command.RelativePositionXCommand.Execute += RelativePositionCommand_Execute;
                command.RelativePositionYCommand.Execute += RelativePositionCommand_Execute;
            }
        }
    }
}
