/*
 * Drives step-height measurement on the profile chart. While active, it takes over chart mouse
 * input and lets the user place boundary lines through a StepHighAreas object. Once those areas
 * are complete they yield a pending result, and the value of whichever result is active appears in
 * the 2D and 3D profile controls. Initialize must run before use, and Uninitialize reverses it by
 * restoring zoom, cursors and command states and detaching handlers. The constructor subscribes
 * only to Results.Removed, which Dispose releases. Saved results get a ProfileStepHighFigure, and
 * those on the shown profile line are drawn after each chart draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Steema.TeeChart.Tools;

using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.Resources;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile.StepHigh;

namespace MiraTo.M3DApp.Profile.StepHigh {
	/// <summary>
	/// 高さ測定コントローラ
	/// </summary>
	public class ProfileStepHighController : ISubProfileController {
		private readonly D3MeasurementDocument document;
		private readonly ProfileChartCommandSet chartCommands;
		private readonly D2ProfileCommandSet d2ProfileCommands;
		private readonly ResultListCommandSet resultListCommands;
		private readonly ResultCountManager resultCountManager;
		private readonly ProfileChartOperator chartOperator;
		private readonly ChartControlSet chartControl;
		private readonly ProfileMeasurementControlSet measurementControls;
		private readonly ID2ProfileControl d2ProfileControl;
		private readonly ID3ProfileControl d3ProfileControl;
		private IProfileLineCursorCollection cursors;
		private StepHighAreas areas;
		/// <summary>
		/// Result taken from the areas once they reach the Measured scene; AddCommand_Execute
		/// stores this object in the document.
		/// </summary>
		private StepHighResult measuringResult;
		/// <summary>
		/// Result whose value is shown and whose cursors exist; only UpdateActiveResult assigns it,
		/// apart from the reset in Uninitialize.
		/// </summary>
		private StepHighResult activeResult;
		private ProfileResult currentProfileResult;
		/// <summary>
		/// Zoom mouse button saved by Initialize and put back by Uninitialize.
		/// </summary>
		private MouseButtons originalZoomButton;

		/// <summary>
		/// Sample indices of the area lines captured by Memory and consumed by Restore; an empty
		/// list means nothing is stored.
		/// </summary>
		private List<int> memoryPointIndices = new List<int>();
		private StepHighAreasMode memoryAreasMode;

		private readonly M3DControlOperationManager operationManager;
		private readonly ProfileStepHighOperation operation;
		private ChartFigureManager figureManager;
		/// <summary>
		/// One figure per saved step-height result, filled by Results_Added and emptied by
		/// Results_Removed; figureManager holds the same pairs.
		/// </summary>
		private Dictionary<StepHighResult, ProfileStepHighFigure> figures;
		/// <summary>
		/// Chart cursors for the selected saved result; they must be disposed against the shared
		/// cursor collection before being replaced.
		/// </summary>
		private ProfileLineStepHighResultCursors profileLineStepHighResultCursors;

		/// <summary />
		public ProfileStepHighController(D3MeasurementDocument _document,
									ProfileChartCommandSet _chartCommands,
									D2ProfileCommandSet _d2ProfileCommands,
									ResultListCommandSet _resultListCommands,
									ResultCountManager _resultCountManager,
									ProfileChartOperator _chartOperator,
									IProfileChartControl _profileChartControl,
									ID2ProfileControl _d2ProfileControl,
									ID3ProfileControl _d3ProfileControl,
									ProfileChartDrawingSetting _drawingSetting,
									IProfileLineCursorCollection _cursors) {

			document = _document;
			chartCommands = _chartCommands;
			d2ProfileCommands = _d2ProfileCommands;
			resultListCommands = _resultListCommands;
			resultCountManager = _resultCountManager;
			chartOperator = _chartOperator;
			chartControl = _profileChartControl.ChartControls;
			measurementControls = _profileChartControl.ProfileMeasurementControls;
			d2ProfileControl = _d2ProfileControl;
			d3ProfileControl = _d3ProfileControl;
			DrawingSetting = _drawingSetting;
			cursors = _cursors;
			// The areas draw on the same chart and share the cursor collection passed in; their
			// default line thickness is scaled for display.
			areas = new StepHighAreas(chartControl.Chart, _cursors);
			areas.LineThickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(
				areas.LineThickness);
			areas.MeasuringLineColor = DrawingSetting.MeasuringLineColor;

			figureManager = new ChartFigureManager();
			figures = new Dictionary<StepHighResult, ProfileStepHighFigure>();

			operationManager = new M3DControlOperationManager(chartControl.Chart);

			operation = new ProfileStepHighOperation(chartControl,
				figureManager, areas);

			// Subscribed here rather than in Initialize, so figures of removed results are dropped
			// even while this mode is inactive; only Dispose detaches it.
			document.Results.Removed += Results_Removed;
		}

		/// <summary />
		public void Dispose() {
			document.Results.Removed -= Results_Removed;
			profileLineStepHighResultCursors?.Dispose(cursors);
			profileLineStepHighResultCursors = null;
			areas?.Dispose();
			areas = null;
		}

		/// <summary>
		/// 表示しているプロファイル
		/// </summary>
		public ProfileResult CurrentProfileResult {
			get { return currentProfileResult; }
			// Lines that are still being placed are discarded when the profile changes; otherwise
			// the active result, shown value and guide message are refreshed for the new profile.
			set {
				currentProfileResult = value;
				areas.CurrentProfileResult = value;
				if (areas.IsMeasuring) {
					areas.Clear();
				}
				else {
					UpdateActiveResult();
					UpdateResult();
					UpdateMessage();
				}
			}
		}

		/// <summary>
		/// プロファイル線変更中フラグ
		/// </summary>
		public bool ProfileLineChanging {
			// The assigned value is ignored.
			set { }
		}

		/// <summary>
		/// 測定条件保持中フラグ
		/// </summary>
		public bool IsMeasurementConditionHolding {
			// Always reports false, and assignments are ignored.
			get { return false; }
			set { }
		}

		private ProfileChartDrawingSetting DrawingSetting { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="param">初期化パラメータ</param>
		public void Initialize(IControllerInitializeParameter param) {
			// Drag-zoom is turned off while this mode is active, and the previous button is kept
			// for Uninitialize.
			originalZoomButton = ((Steema.TeeChart.TChart)chartControl.Chart).Zoom.MouseButton;
			((Steema.TeeChart.TChart)chartControl.Chart).Zoom.MouseButton = MouseButtons.None;
			d2ProfileCommands.ParallelLinesCommand.Enabled = false;
			d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;

			// The standard cursors are deactivated here; Uninitialize reactivates all four
			// regardless of their earlier state.
			chartControl.VCursor1.Active = false;
			chartControl.VCursor2.Active = false;
			chartControl.HCursor1.Active = false;
			chartControl.HCursor2.Active = false;

			operation.Initialize();
			operationManager.SetOperation(operation);

			chartControl.Chart.M3DChartAfterDraw += Chart_AfterDraw;

			// Called directly with null arguments to apply the selector's current value to
			// areas.Mode before the handlers are attached.
			StepHighAreasCommand_Execute(null, null);

			chartCommands.StepHighAreasCommand.Execute += StepHighAreasCommand_Execute;
			chartCommands.ClearStepHighAreasCommand.Execute += ClearStepHighAreasCommand_Execute;
			resultListCommands.AddCommand.Execute += AddCommand_Execute;

			document.Results.SelectChanged += Results_SelectChanged;
			document.Results.Added += Results_Added;
			operation.MouseButtonUp += operation_MouseButtonUp;
			areas.ConfigChanged += areas_ConfigChanged;
			areas.PositionChanged += Areas_PositionChanged;

			d2ProfileControl.ShowValueControl(ProfileChartModeIndex.StepHigh);
			d3ProfileControl.ShowValueControl(ProfileChartModeIndex.StepHigh);

			// Partial lines left from an earlier session are dropped before the active result is
			// chosen.
			areas.Clear();

			UpdateActiveResult();

			UpdateResult();

			memoryPointIndices.Clear();
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Uninitialize() {
			// Order mirrors Initialize in reverse: work data and result cursors first, then
			// handlers, the operation, and finally the chart and command settings.
			areas.Clear();
			activeResult = null;

			profileLineStepHighResultCursors?.Dispose(cursors);
			profileLineStepHighResultCursors = null;

			d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);
			d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);

			chartCommands.StepHighAreasCommand.Execute -= StepHighAreasCommand_Execute;
			chartCommands.ClearStepHighAreasCommand.Execute -= ClearStepHighAreasCommand_Execute;
			resultListCommands.AddCommand.Execute -= AddCommand_Execute;

			document.Results.SelectChanged -= Results_SelectChanged;
			document.Results.Added -= Results_Added;
			operation.MouseButtonUp -= operation_MouseButtonUp;
			areas.ConfigChanged -= areas_ConfigChanged;
			areas.PositionChanged -= Areas_PositionChanged;
			chartControl.Chart.M3DChartAfterDraw -= Chart_AfterDraw;

			// Detaching the operation stops mouse clicks from adding step-height lines.
			operationManager.SetOperation(null);

			chartControl.VCursor1.Active = true;
			chartControl.VCursor2.Active = true;
			chartControl.HCursor1.Active = true;
			chartControl.HCursor2.Active = true;
			d2ProfileCommands.ParallelLinesCommand.Enabled = true;
			// SetNewBaseLine is re-enabled only when ParallelLines is checked.
			d2ProfileCommands.SetNewBaseLineCommand.Enabled = d2ProfileCommands.ParallelLinesCommand.Checked;
			((Steema.TeeChart.TChart)chartControl.Chart).Zoom.MouseButton = originalZoomButton;

			memoryPointIndices.Clear();
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="g">描画に使用するグラフィック</param>
		public void DrawChart(Steema.TeeChart.Drawing.Graphics3D g) {
			// With no profile shown, every figure is hidden and nothing is drawn.
			if (CurrentProfileResult == null) {
				foreach (ProfileStepHighFigure f in figures.Values) {
					f.Visible = false;
				}
				return;
			}

			// Drawing is clipped to the plot area, and the finally block removes the clip even if
			// drawing throws.
			g.ClipRectangle(chartControl.DisplayChartBounds);
			try {
				CalibrationUnit drawingUnitX = currentProfileResult.XYCalibration.Unit;
				CalibrationUnit drawingUnitY = currentProfileResult.ZCalibration.Unit;
				var pg = new ProfileChartGraphics(chartControl, g);
				pg.XAxisUnit = drawingUnitX;
				pg.YAxisUnit = drawingUnitY;
				Color highlightColor = DrawingSetting.LineHighlightColor;
				Font labelFont = M3DApplicationScale.ScaleFont(DrawingSetting.LabelFont);
				float lineThickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(1f);
				float lineHighlightThickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(2f);
				// Counts only figures on the current profile line, so palette indices stay
				// consecutive; for example, with figures A on another line, then B and C, B gets
				// color 0 and C gets color 1.
				int i = 0;
				foreach (KeyValuePair<StepHighResult, ProfileStepHighFigure> item in figures) {
					StepHighResult result = item.Key;
					ProfileStepHighFigure f = item.Value;
					if (!CurrentProfileResult.IsSameProfileLine(result.SourceProfile)) {
						f.Visible = false;
						continue;
					}
					f.Visible = true;
					f.MeasShape.PointedColor = highlightColor;
					f.Label.Font = labelFont;
					Color color = DrawingSetting.GetLineColor(i);
					i++;
					// The selected result is drawn in the area base and measure colors at 2-unit
					// thickness; the others use their palette color at 1 unit.
					if (result == document.Results.SelectedResult) {
						foreach (ProfileStepHighSectionFigure bf in f.Sections.BaseSections) {
							bf.Color = areas.BaseColor;
						}
						foreach (ProfileStepHighSectionFigure mf in f.Sections.MeasSections) {
							mf.Color = areas.MeasureColor;
						}
						f.Sections.Thickness = lineHighlightThickness;
						f.MeasShape.Color = DrawingSetting.MeasuringLineColor;
						f.MeasShape.Thickness = lineHighlightThickness;
					}
					else {
						f.Sections.Color = color;
						f.Sections.Thickness = lineThickness;
						f.MeasShape.Color = color;
						f.MeasShape.Thickness = lineThickness;
					}
					f.Draw(pg);
				}
				// The in-progress areas are drawn last, on top of the saved figures.
				areas.LabelFont = labelFont;
				areas.DrawChart(pg);
			}
			finally {
				g.UnClip();
			}
		}

		/// <summary>
		/// 作業中表示情報をクリアする
		/// </summary>
		public void ClearWorkData() {
			areas.Clear();
		}

		/// <summary>
		/// 最新の測定結果を表示する
		/// </summary>
		public void UpdateResult() {
			// An empty string clears the value in both controls.
			if (activeResult == null) {
				d2ProfileControl.ShowStepHighResult("");
				d3ProfileControl.ShowStepHighResult("");
				return;
			}
			d2ProfileControl.ShowStepHighResult(
				MeasurementValueStringMaker.GetMeasurementString(activeResult.StepHigh));
			d3ProfileControl.ShowStepHighResult(
				MeasurementValueStringMaker.GetMeasurementString(activeResult.StepHigh));
		}

		/// <summary>
		/// Priority: an in-progress measured result first, then no result while lines are being
		/// placed, then the document's selected result if it is a step-height result.
		/// </summary>
		private void UpdateActiveResult() {
			if (measuringResult != null) {
				activeResult = measuringResult;
			}
			else if (areas.IsMeasuring) {
				activeResult = null;
				if (profileLineStepHighResultCursors != null) {
					profileLineStepHighResultCursors.Dispose(cursors);
					profileLineStepHighResultCursors = null;
				}
			}
			else {
				activeResult = document.Results.SelectedResult as StepHighResult;
				if (activeResult != null) {
					// Cursor removal and creation happen inside one BeginUpdate scope that ends
					// when the using block is left.
					using (cursors.BeginUpdate()) {
						// Cursors belonging to a different result are replaced, while those
						// already made for this result are kept.
						if ((profileLineStepHighResultCursors != null)
							&& (profileLineStepHighResultCursors.Result != activeResult)) {

							profileLineStepHighResultCursors.Dispose(cursors);
							profileLineStepHighResultCursors = null;
						}
						if (profileLineStepHighResultCursors == null) {
							profileLineStepHighResultCursors = new ProfileLineStepHighResultCursors(
								cursors,
								activeResult,
								DrawingSetting.MeasuringLineColor,
								areas.BaseColor,
								areas.MeasureColor);
						}
					}
				}
				else {
					profileLineStepHighResultCursors?.Dispose(cursors);
					profileLineStepHighResultCursors = null;
				}
			}
		}

		/// <summary>
		/// 色を設定する
		/// </summary>
		public void SetColor(Color baseColor, Color measureColor) {
			// Acts only on a real color change; the result cursors are rebuilt because their
			// colors are given at construction.
			if ((baseColor != areas.BaseColor)
				|| (measureColor != areas.MeasureColor)) {

				areas.SetColor(baseColor, measureColor);
				if (profileLineStepHighResultCursors != null) {
					var result = profileLineStepHighResultCursors.Result;
					profileLineStepHighResultCursors.Dispose(cursors);
					profileLineStepHighResultCursors = new ProfileLineStepHighResultCursors(
						cursors,
						result,
						DrawingSetting.MeasuringLineColor,
						areas.BaseColor,
						areas.MeasureColor);
				}
			}
		}

		/// <summary>
		/// 表示しているプロファイル更新中の開始通知
		/// </summary>
		public void BeginUpdateCurrentProfileResult() {
		}

		/// <summary>
		/// 表示しているプロファイル更新中の終了通知
		/// </summary>
		public void EndUpdateCurrentProfileResult() {
		}

		/// <summary>
		/// ステップの高さの状態を記憶する。
		/// </summary>
		public void Memory() {
			// Cleared first so an early return leaves nothing stale for Restore.
			memoryPointIndices.Clear();
			if (currentProfileResult == null) {
				return;
			}
			if (areas.Scene != StepHighMeasurementScene.Measured) {
				return;
			}

			// Each line's x is stored as a sample index, and Restore maps it back with IndexToX on
			// whatever profile is current then.
			foreach (double value in areas.LineValues) {
				memoryPointIndices.Add(currentProfileResult.XToIndex(value));
			}
			memoryAreasMode = areas.Mode;
		}

		/// <summary>
		/// メモリを保持している状態が表示されているプロファイルに有効ならば、
		/// メモリから状態を復元する。
		/// メモリは解放する。
		/// </summary>
		public void Restore() {
			// The finally block empties the memory on every path, so one Memory call is restored
			// at most once.
			try {
				if (currentProfileResult == null) {
					return;
				}
				// With nothing stored, or after the area mode has changed, only the display is
				// refreshed.
				if ((memoryPointIndices.Count <= 0)
					|| (areas.Mode != memoryAreasMode)) {

					UpdateActiveResult();
					UpdateResult();
					return;
				}

				if (areas.IsMeasuring) {
					areas.Clear();
				}
				// If any stored index is past the new profile's last sample, all lines are
				// cleared; for example, with 500 samples the maximum is 499, so a stored 520
				// clears everything.
				int maxVaildIndex = currentProfileResult.HeightList.Length - 1;
				foreach (int index in memoryPointIndices) {
					if (index > maxVaildIndex) {
						areas.Clear();
						return;
					}
					double x = currentProfileResult.IndexToX(index);
					// Lines are replayed in stored order through AddLine, the same path a mouse
					// click uses.
					areas.AddLine(x);
				}
				chartOperator.Invalidate();
			}
			finally {
				memoryPointIndices.Clear();
			}
		}

		/// <summary>
		/// プロファイル軸の表示範囲を変更した直後に呼ばれる通知。
		/// </summary>
		/// <remarks>
		/// 表示範囲を「すべて表示」などにした場合。
		/// 表示範囲が制限されている状態でプロファイル矩形の表示位置を変更した
		/// さいなどに軸の座標変換を設定し直す必要があるもの向け。
		/// </remarks>
		public void ChartViewInitialized() {
		}

		#region privatemethod
		private void operation_MouseButtonUp(object sender, MouseEventArgs e) {
			if (CurrentProfileResult == null) {
				return;
			}
			if (e.Button == MouseButtons.Left) {
				// Converts the click's pixel x to an axis value, and clicks outside the visible
				// axis range are ignored.
				double pos = chartControl.HorizontalAxis.CalcPosPoint(e.X);
				if ((pos < chartControl.HorizontalAxis.Minimum)
					|| (chartControl.HorizontalAxis.Maximum < pos)) {

					return;
				}
				// Clicks within 2 pixels of an active color line are ignored; with a line at pixel
				// 300, a click at 301 is ignored but one at 302 is accepted, since |302−300| is
				// not below 2.
				foreach (M3DChartColorLine line in chartControl.Chart.ColorLines) {
					if (line.Active) {
						if (Math.Abs(chartControl.HorizontalAxis.CalcXPosValue(line.Value) - e.X) < 2) {
							return;
						}
					}
				}

				// Once the areas are Measured, further clicks add no lines.
				if (areas.Scene != StepHighMeasurementScene.Measured) {
					using (chartControl.Chart.BeginUpdate()) {
						areas.AddLine(pos);
						chartControl.Chart.BeginRedraw();
					}
				}
			}
		}

		private void areas_ConfigChanged(object sender, EventArgs e) {
			using (chartControl.Chart.BeginUpdate()) {
				// Measured takes the areas' result; a return to not-measuring drops it; while
				// lines are being placed, the previous value is left unchanged.
				if (areas.Scene == StepHighMeasurementScene.Measured) {
					measuringResult = areas.StepHighResult;
				}
				else if (!areas.IsMeasuring) {
					measuringResult = null;
				}

				UpdateActiveResult();
				UpdateResult();
				UpdateMessage();
				chartControl.Chart.BeginRedraw();
			}
		}

		private void Areas_PositionChanged(object sender, EventArgs e) {
			using (chartControl.Chart.BeginUpdate()) {
				// A moved line changes only the shown value; the active result and cursors are not
				// rebuilt here.
				if (areas.Scene == StepHighMeasurementScene.Measured) {
					measuringResult = areas.StepHighResult;
					UpdateResult();
				}

				chartControl.Chart.BeginRedraw();
			}
		}

		private void UpdateMessage() {
			// Shows the guide text for the next line to place; Measured clears it, and any other
			// scene leaves the message unchanged.
			switch (areas.Scene) {
			case StepHighMeasurementScene.Areas2Base: {
				measurementControls.ShowStepHighMessage(
					MessageResource.StepHighAreas2Base);
				break;
			}
			case StepHighMeasurementScene.Areas2Measure: {
				measurementControls.ShowStepHighMessage(
					MessageResource.StepHighAreas2Measure);
				break;
			}
			case StepHighMeasurementScene.Areas3Base1: {
				measurementControls.ShowStepHighMessage(
					MessageResource.StepHighAreas3Base1);
				break;
			}
			case StepHighMeasurementScene.Areas3Measure: {
				measurementControls.ShowStepHighMessage(
					MessageResource.StepHighAreas3Measure);
				break;
			}
			case StepHighMeasurementScene.Areas3Base2: {
				measurementControls.ShowStepHighMessage(
					MessageResource.StepHighAreas3Base2);
				break;
			}
			case StepHighMeasurementScene.Measured: {
				measurementControls.ShowStepHighMessage("");
				break;
			}
			default: {
				break;
			}
			}
		}

		private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g) {
			DrawChart(g);
		}

		private void StepHighAreasCommand_Execute(object sender, EventArgs e) {
			// Any other selector value leaves the mode unchanged.
			switch (chartCommands.StepHighAreasCommand.SelectedValue) {
			case ProfileStepHighAreasIndex.Areas2: {
				areas.Mode = StepHighAreasMode.Areas2;
				break;
			}
			case ProfileStepHighAreasIndex.Areas3: {
				areas.Mode = StepHighAreasMode.Areas3;
				break;
			}
			}
		}

		private void ClearStepHighAreasCommand_Execute(object sender, EventArgs e) {
			areas.Clear();
		}

		private void AddCommand_Execute(object sender, EventArgs e) {
			// Does nothing unless the areas have produced a measured result.
			if (measuringResult != null) {
				if (resultCountManager.CanAddStepHighResult) {
					Cursor.Current = Cursors.WaitCursor;
					try {
						var result = measuringResult;
						document.Results.Add(result);
						document.Results.SelectedResult = result;
						// The working lines are cleared after the result is stored and selected.
						areas.Clear();

					}
					finally {
						Cursor.Current = Cursors.Default;
					}
				}
				// Checked again after the add, so the limit message appears both when adding is
				// refused and when this add has just reached the limit.
				if (!resultCountManager.CanAddStepHighResult) {
					M3DMessageBox.Show(ResultCountManager.MaximumStepHighDataReachedMessage,
						MessageResource.MessageTitle);
				}
			}
		}

		private void Results_SelectChanged(object sender, EventArgs e) {
			var result = document.Results.SelectedResult as StepHighResult;
			// Sets the field rather than the property, so the setter's area update and refresh do
			// not run here; a selection that is not a step-height result leaves the profile
			// unchanged.
			if (result != null) {
				currentProfileResult = result.SourceProfile;
				if (areas.IsMeasuring) {
					areas.Clear();
				}
			}
			UpdateActiveResult();
			UpdateResult();
			chartOperator.Invalidate();
		}

		private void Results_Removed(object sender, ResultCollectionEventArgs args) {
			bool invalidateChart = false;
			foreach (IMeasurementResult result in args.Results) {
				// Each removed step-height result leaves both the dictionary and the figure
				// manager, and the chart is redrawn only if at least one was removed.
				if (result is StepHighResult) {
					figures.Remove((StepHighResult)result);
					figureManager.Remove(result);
					invalidateChart = true;
				}
			}
			if (invalidateChart) {
				chartOperator.Invalidate();
			}
		}

		private void Results_Added(object sender, ResultCollectionEventArgs args) {
			foreach (IMeasurementResult result in args.Results) {
				var sr = result as StepHighResult;
				if (sr != null) {
					var f = new ProfileStepHighFigure(sr);
					// Dictionary.Add throws if the same result is added a second time.
					figures.Add(sr, f);
					figureManager.Add(sr, f);
				}
			}
			UpdateActiveResult();
			UpdateResult();
		}
		#endregion
	}
}
