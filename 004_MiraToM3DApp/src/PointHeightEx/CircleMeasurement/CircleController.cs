/*
 * Drives the circle mode of the point-height measurement: the user picks points in the 2D view,
 * the 2D operation fits a circle to them, and every change of that circle is measured into a
 * CircleResult. That result is shown in the palette, mirrored into the 3D view and reported to the
 * base controller. The constructor builds the two result drawers and the two view operations once
 * and registers them with the document and viewers, and Dispose undoes that. Initialize and
 * Uninitialize attach and detach the command, model-data and setting handlers each time the mode
 * becomes active or inactive, so they must be called in pairs. The 2D operation owns the picked
 * elements and the circle, while the 3D operation only receives copies of the circle and of the
 * measured centre position.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DUI.PointHeightEx.Circle;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    class CircleController : PointHeightExController
    {
        private IDocumentForm documentForm;
        private D3MeasurementDocument document;
        private ICircleControl palette;
        private CircleCommandSet command;
        private D2CircleOperation d2Operation;
        private D3CircleOperation d3Operation;
        /// <summary>
        /// Result measured from the circle now being edited; null while the circle is empty or the
        /// centre height could not be measured.
        /// </summary>
        private CircleResult currentResult;
        /// <summary>
        /// Visibility flags shared with the rest of the application; each toggle command writes the
        /// new value here before applying it to the views.
        /// </summary>
        private CircleState appState;
        private ApplicationSetting appSetting;
        private D3CircleResultDrawer d3ResultDrawer;
        private D2CircleResultDrawer d2ResultDrawer;


        public CircleController(D3MeasurementDocument _document, ICommandSet _commands,
            IDocumentForm _documentForm, IMeasurementResultListController _resultController,
            ResultCountManager _resultCountManager, ICircleControl _palette, CircleState _appState, ApplicationSetting _appSetting,
            MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet)
            : base(_document, _commands, _documentForm, _resultController, _resultCountManager, _appSetting, _d3ResultTextSet, _d2ResultTextSet)
        {
            this.appState = _appState;
            this.appSetting = _appSetting;
            this.document = _document;
            this.documentForm = _documentForm;
            this.palette = _palette;
            this.command = _commands.PointHeightExCommands.CircleCommands;

            // 表示するアイテムの設定
            d2ResultDrawer = new D2CircleResultDrawer(document.Results);
            // Both drawers start disabled, and nothing in this class enables them; here they are
            // only created and registered.
            d2ResultDrawer.Enabled = false;

            d3ResultDrawer = new D3CircleResultDrawer(_documentForm.D3ViewerControl.Renderer, _document.Data, document.Results);
            d3ResultDrawer.Enabled = false;

            // The same drawer instances go into the document's drawer list and into both viewers
            // below; Dispose removes them from the viewers again.
            document.MeasurementResultFigureDrawers.Add(d2ResultDrawer);
            document.MeasurementResultFigureDrawers.Add(d3ResultDrawer);

            // 登録
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(d2ResultDrawer);
            documentForm.D3ViewerControl.Renderer.FrontModels.Add(d3ResultDrawer);

            // 結果テキスト
            IMeasurementResultTextGroup d2TextGoup = new PointHeightExResultTextGroup<PointHeightExResultD2Label, CircleResult>();
            _d2ResultTextSet.Texts.AddTextGroup(d2TextGoup);
            IMeasurementResultTextGroup d3TextGoup = new PointHeightExResultTextGroup<PointHeightExResultD3Flag, CircleResult>();
            _d3ResultTextSet.Texts.AddTextGroup(d3TextGoup);

            // Only the 2D operation receives the result collection; the 3D operation just displays
            // what the controller copies into it.
            d2Operation = new D2CircleOperation(_documentForm.D2ViewerControl, this.D2Renderer, _d2ResultTextSet.Operation, _document.Results);
            d3Operation = new D3CircleOperation(_documentForm.D3ViewerControl, this.D3Renderer, _d3ResultTextSet.Operation);

            // Styles are pushed now and again on every height-measurement setting change, because
            // the centre point style comes from that setting.
            this.SetDrawingSetting();
            appSetting.ChangedHeightMeasurementSetting += appSetting_ChangedCircleSetting;
        }

        public override void Dispose()
        {
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(d2ResultDrawer);
            documentForm.D3ViewerControl.Renderer.FrontModels.Remove(d3ResultDrawer);

            // The handler is detached before the operation is disposed, so nothing raised during
            // disposal runs d2Operation_CircleChanged.
            d2Operation.CircleChanged -= d2Operation_CircleChanged;
            d2Operation.Dispose();
            d2Operation = null;

            d3Operation.Dispose();
            d3Operation = null;

            d3ResultDrawer.Dispose();

            document.Data.ModelData.Change -= ModelData_Change;
            appSetting.ChangedHeightMeasurementSetting -= appSetting_ChangedCircleSetting;

            base.Dispose();
        }

        protected override D3MeasurementMode MeasurementMode
        {
            get { return D3MeasurementMode.Circle; }
        }

        protected override MiraTo.D3Measurement.IMeasurementResult CurrentResult
        {
            get
            {
                return this.currentResult;
            }
            set
            {
                // Anything that is not a CircleResult, including null, is ignored, and the current
                // result and views stay as they are.
                CircleResult result = value as CircleResult;
                if (result != null)
                {
                    this.currentResult = result;

                    // The handler is detached while the 2D elements are cleared, so a
                    // CircleChanged raised by the clearing cannot re-measure and overwrite the
                    // result just assigned. The finally block reattaches it even if clearing
                    // throws.
                    d2Operation.CircleChanged -= d2Operation_CircleChanged;

                    var context = SuspendRender();
                    try
                    {
                        d2Operation.ClearElements();
                        d3Operation.Circle = Circle.Empty;
                        d3Operation.Center = null;
                    }
                    finally
                    {
                        d2Operation.CircleChanged += d2Operation_CircleChanged;
                        ResumeRender(context);
                    }

                    // The palette now shows the assigned result, while both views are left without
                    // a working circle.
                    this.UpdateResultValueText();
                }
            }
        }

        public override void Initialize(IControllerInitializeParameter param)
        {
            base.Initialize(param);

            // Attached here and detached in Uninitialize, so circle edits are measured only while
            // this mode is active.
            d2Operation.CircleChanged += d2Operation_CircleChanged;

            // コマンド状態更新
            command.AllMeasurementPointVisibleCommand.Checked = appState.MeasurementResultPointVisible;
            command.AllMeasurementFigureVisibleCommand.Checked = appState.MeasurementResultFigureVisible;
            command.LabelVisibleCommand.Checked = appState.MeasurementResultLabelVisible;

            // 操作
            if (documentForm.Mode.IsShowD3())
            {
                // The 3D view gets a copy of any circle kept from an earlier activation, and shows
                // the centre only when that circle still has a result.
                documentForm.D3ViewerControl.SetOperation(d3Operation);
                d3Operation.Circle = d2Operation.Circle;
                if (d2Operation.Circle.IsEmpty || currentResult == null)
                {
                    d3Operation.Center = null;
                }
                else
                {
                    d3Operation.Center = currentResult.PointHeight.HeightMeasurementPosition;
                }
            }

            if (documentForm.Mode.IsShowD2())
            {
                // Snapping in the 2D view follows the point-visibility flag, here and in
                // AllMeasurementPointVisibleCommand_Execute.
                d2Operation.Snapping = appState.MeasurementResultPointVisible;
                documentForm.D2ViewerControl.SetOperation(d2Operation);
            }

            // イベント登録
            command.LabelVisibleCommand.Execute += LabelVisibleCommand_Execute;
            command.ClearPointsCommand.Execute += ClearPointsCommand_Execute;
            command.SettingCommand.Execute += SettingCommand_Execute;
            command.AllMeasurementFigureVisibleCommand.Execute += AllMeasurementFigureVisibleCommand_Execute;
            command.AllMeasurementPointVisibleCommand.Execute += AllMeasurementPointVisibleCommand_Execute;
            // The point toggle only affects the 2D view, so it is disabled when no 2D view is
            // shown.
            command.AllMeasurementPointVisibleCommand.Enabled = documentForm.Mode.IsShowD2();

            // 計測点の表示・非表示
            SetMeasurementPointVisible(appState.MeasurementResultPointVisible);
            // 計測結果線の表示・非表示
            SetMeasurementFigureVisible(appState.MeasurementResultFigureVisible);
            // 計測結果ラベルの表示・非表示
            SetMeasurementLabelVisible(appState.MeasurementResultLabelVisible);

            document.Data.ModelData.Change += ModelData_Change;
            // Added to the ChangedHeightMeasurementSetting subscription made in the constructor;
            // both events lead to SetDrawingSetting.
            appSetting.ChangedCircleSetting += appSetting_ChangedCircleSetting;

            // Elements kept from the previous activation: the circle is recomputed from them, and
            // the base controller is told the result may have changed.
            if (!d2Operation.Circle.IsEmpty)
            {
                d2Operation.UpdateCircle();
                this.OnCurrentResultChanged();
            }

            UpdateResultText();
            Render();
        }

        public override void Uninitialize()
        {
            base.Uninitialize();

            d2Operation.CircleChanged -= d2Operation_CircleChanged;
            document.Data.ModelData.Change -= ModelData_Change;

            command.LabelVisibleCommand.Execute -= LabelVisibleCommand_Execute;
            command.ClearPointsCommand.Execute -= ClearPointsCommand_Execute;
            command.SettingCommand.Execute -= SettingCommand_Execute;
            command.AllMeasurementFigureVisibleCommand.Execute -= AllMeasurementFigureVisibleCommand_Execute;
            command.AllMeasurementPointVisibleCommand.Execute -= AllMeasurementPointVisibleCommand_Execute;
            appSetting.ChangedCircleSetting -= appSetting_ChangedCircleSetting;

            if (documentForm.Mode.IsShowD3())
            {
                documentForm.D3ViewerControl.SetOperation(null);
            }
            if (documentForm.Mode.IsShowD2())
            {
                documentForm.D2ViewerControl.SetOperation(null);
            }

            // 3 未満は円を表示しないので、クリアする
            if (d2Operation.Elements.Length < 3)
            {
                d2Operation.ClearElements();
            }
        }

        protected override IExcelReportMeasurementResultWriter CreateExcelReportMeasurementResultWriter()
        {
            return new ExcelReportCircleResultWriter();
        }

        /// <summary>
        /// Fills the palette from currentResult, formatting centre X, Y, height and radius. With no
        /// result, all four fields are set to empty strings so the previous values disappear.
        /// </summary>
        protected override void UpdateResultValueText()
        {
            CircleValueText resultValueText = new CircleValueText();
            if (currentResult != null)
            {
                resultValueText.CenterX = MeasurementValueStringMaker.GetMeasurementString(currentResult.CenterPoint.LocationX);
                resultValueText.CenterY = MeasurementValueStringMaker.GetMeasurementString(currentResult.CenterPoint.LocationY);
                resultValueText.CenterHeight = MeasurementValueStringMaker.GetMeasurementString(currentResult.CenterPoint.Value);
                resultValueText.Radius = MeasurementValueStringMaker.GetMeasurementString(currentResult.Radius);
            }
            else
            {
                resultValueText.CenterX = "";
                resultValueText.CenterY = "";
                resultValueText.CenterHeight = "";
                resultValueText.Radius = "";
            }
            palette.ShowResult(resultValueText);
        }

        protected override void UpdateResultText()
        {
            ResultTextRenderer.UpdateText(typeof(CircleResult));
        }

        /// <summary>
        /// The model data under the picked points changed, so the circle is refitted. The 3D centre
        /// is then set from whatever currentResult holds after the refit.
        /// </summary>
        private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
        {
            d2Operation.UpdateCircle();

            if (documentForm.Mode.IsShowD3())
            {
                if (d2Operation.Circle.IsEmpty || currentResult == null)
                {
                    d3Operation.Center = null;
                }
                else
                {
                    d3Operation.Center = currentResult.PointHeight.HeightMeasurementPosition;
                }
            }
        }

        /// <summary>
        /// A new dialog controller is created for each use and runs the modal settings dialog on
        /// appSetting.
        /// </summary>
        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            CircleSettingController controller = new CircleSettingController();
            controller.DoSetup(appSetting, Renderer);
        }

        /// <summary>
        /// Clears the 2D picks and the copied 3D circle and centre inside one suspended-render
        /// block.
        /// </summary>
        private void ClearPointsCommand_Execute(object sender, EventArgs e)
        {
            var context = SuspendRender();
            try
            {
                d2Operation.ClearElements();
                d3Operation.Circle = Circle.Empty;
                d3Operation.Center = null;
            }
            finally
            {
                Render(context);
            }
        }

        private void LabelVisibleCommand_Execute(object sender, EventArgs e)
        {
            // Execute reads the command's Checked state as the new value, stores it in appState
            // and then applies it.
            appState.MeasurementResultLabelVisible = command.LabelVisibleCommand.Checked;
            SetMeasurementLabelVisible(appState.MeasurementResultLabelVisible);
            Render();
        }

        private void AllMeasurementFigureVisibleCommand_Execute(object sender, EventArgs e)
        {
            appState.MeasurementResultFigureVisible = command.AllMeasurementFigureVisibleCommand.Checked;
            var context = SuspendRender();
            try
            {
                SetMeasurementFigureVisible(appState.MeasurementResultFigureVisible);
            }
            finally
            {
                ResumeRender(context);
            }
        }

        private void AllMeasurementPointVisibleCommand_Execute(object sender, EventArgs e)
        {
            appState.MeasurementResultPointVisible = command.AllMeasurementPointVisibleCommand.Checked;
            // Snapping is switched together with point visibility, which keeps the two in step as
            // Initialize sets them.
            d2Operation.Snapping = appState.MeasurementResultPointVisible;
            var context = SuspendRender();
            try
            {
                SetMeasurementPointVisible(appState.MeasurementResultPointVisible);
            }
            finally
            {
                ResumeRender(context);
            }
        }

        private void appSetting_ChangedCircleSetting(object sender, EventArgs e)
        {
            this.SetDrawingSetting();
        }

        private void d2Operation_CircleChanged(object sender, EventArgs e)
        {
            // Kept so that the palette update and the change notification run only when the result
            // actually changes.
            CircleResult prevResult = currentResult;

            // Any stored result that was selected is deselected, because the working circle is now
            // being edited.
            if (document.Results.SelectedResult != null)
            {
                document.Results.SelectedResult = null;
            }

            // 操作対象の要素群と、円が確定したら、測定を行い、結果を生成する
            currentResult = Measure(d2Operation.Elements, d2Operation.Circle);

			// 測定点の表示
			d2Operation.CenterVisible = currentResult != null;

			// 3Dビューでの円とレイキャスト交点の表示を更新
			if (documentForm.Mode.IsShowD3())
			{
				// Each 3D field is written only when it differs, and the 3D view is rendered once
				// at the end only if something changed, so a pick that leaves the circle the same
				// causes no redraw.
				Circle oldCircle = d2Operation.Circle;
				bool render = false;
				if (!Circle.Equals(d3Operation.Circle, oldCircle))
				{
					d3Operation.Circle = d2Operation.Circle;
					render = true;
				}
				// A null centre means no centre is shown in 3D; in the nullable comparison below,
				// null and a position count as different, so going from none to a position is a
				// change.
				System.Drawing.Point? oldCenter = d3Operation.Center;
				if (d2Operation.Circle.IsEmpty || currentResult == null)
				{
					if (oldCenter != null)
					{
						d3Operation.Center = null;
						render = true;
					}
				}
				else
				{
					Point newCenter = currentResult.PointHeight.HeightMeasurementPosition;
					if (oldCenter != newCenter)
					{
						d3Operation.Center = newCenter;
						render = true;
					}
				}
				if (render)
				{
					this.D3Renderer.Render();
				}
			}

            // When both are null, for example while the circle stays empty, the palette is not
            // refreshed; each successful Measure builds a new CircleResult, so it always counts as
            // a change.
            if (prevResult != currentResult)
            {
                UpdateResultValueText();
                OnCurrentResultChanged();
            }
        }

        /// <summary>
        /// 計測
        /// </summary>
        private CircleResult Measure(PointD[] elements, Circle circle)
        {
            // An empty circle yields no result without any height lookup.
            if (circle.IsEmpty)
            {
                return null;
            }

            //円の中心を計測
            int pointHeight;
            Point pos;
            // The height is looked up at the circle centre, and if MeasurePointHeight reports
            // failure the result is null.
            if (MeasurePointHeight(circle.Center, out pointHeight, out pos))
            {
                // Besides the picked elements, the result carries the document's height
                // calibration, calibration and XY coordinate data.
                return new CircleResult(circle, pointHeight, pos, elements, document.GCalibration, document.Calibration, document.XYCoordinate);
            }

            return null;
        }

        /// <summary>
        /// The operations draw the circle being edited, so they only get the selected styles, while
        /// the result drawers get both the normal and the selected styles. In both cases the
        /// centre-point styles come from the height-measurement setting, not from the circle
        /// setting.
        /// </summary>
        private void SetDrawingSetting()
        {
            d2Operation.SetDrawingSetting(appSetting.Circle.SelectedCircleDrawingSetting, appSetting.Circle.SelectedElementDrawingSetting, appSetting.HeightMeasurement.SelectedPointDrawing);
            d3Operation.SetDrawingSetting(appSetting.Circle.SelectedCircleDrawingSetting, appSetting.Circle.SelectedElementDrawingSetting, appSetting.HeightMeasurement.SelectedPointDrawing);

            d2ResultDrawer.CircleDrawingSetting = appSetting.Circle.CircleDrawingSetting;
            d2ResultDrawer.ElementDrawingSetting = appSetting.Circle.ElementDrawingSetting;
            d2ResultDrawer.CenterDrawingSetting = appSetting.HeightMeasurement.PointDrawing;
            d2ResultDrawer.SelectedCircleDrawingSetting = appSetting.Circle.SelectedCircleDrawingSetting;
            d2ResultDrawer.SelectedElementDrawingSetting = appSetting.Circle.SelectedElementDrawingSetting;
            d2ResultDrawer.SelectedCenterDrawingSetting = appSetting.HeightMeasurement.SelectedPointDrawing;

            d3ResultDrawer.CircleDrawingSetting = appSetting.Circle.CircleDrawingSetting;
            d3ResultDrawer.ElementDrawingSetting = appSetting.Circle.ElementDrawingSetting;
            d3ResultDrawer.CenterDrawingSetting = appSetting.HeightMeasurement.PointDrawing;
            d3ResultDrawer.SelectedCircleDrawingSetting = appSetting.Circle.SelectedCircleDrawingSetting;
            d3ResultDrawer.SelectedElementDrawingSetting = appSetting.Circle.SelectedElementDrawingSetting;
            d3ResultDrawer.SelectedCenterDrawingSetting = appSetting.HeightMeasurement.SelectedPointDrawing;
        }
    }
}
