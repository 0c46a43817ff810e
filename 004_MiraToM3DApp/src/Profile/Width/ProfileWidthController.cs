/*
 * Drives the width measurement mode of the profile chart. Two pairs of draggable vertical cursors
 * mark two spans on the current profile, and each change of profile or cursor turns them into a
 * new WidthResult whose two widths are shown in the 2D and 3D profile controls. Initialize hooks
 * chart, command and result-list events and hands cursor positions saved in ProfileState to the
 * cursor pairs; Uninitialize unhooks them, writes visibility back to the state and restores the
 * chart's zoom button and its own cursors. Width results added to the document get two figures
 * each, which DrawChart paints after every chart draw along with the live unsaved result. Setting
 * CurrentProfileResult is the hub: it repositions the cursors, rebuilds the result and, unless the
 * profile line is still changing, stores the cursor positions in ProfileState.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.Resources;
using MiraTo.D2Model.Roi;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Profile.Width {

	public class ProfileWidthController : MiraTo.M3DApp.Profile.ISubProfileController {

		/// <summary>
		/// The profile the cursors measure on. Results_SelectChanged writes this field directly
		/// instead of using the property, so the setter's cursor adjustment does not overwrite the
		/// positions taken from a saved result.
		/// </summary>
		ProfileResult currentProfileResult;
		readonly D3MeasurementDocument document;
		readonly ProfileChartCommandSet commands;
		readonly MiraTo.M3DUI.Profile.D2.D2ProfileCommandSet d2ProfileCommands;
		readonly ResultListCommandSet resultListCommands;
		readonly ResultCountManager resultCountManager;
		readonly ProfileChartOperator chartOperator;
		readonly ChartControlSet chartControl;
		readonly ProfileMeasurementControlSet profileMeasurementControl;

		readonly ID2ProfileControl d2ProfileControl;
		readonly ID3ProfileControl d3ProfileControl;
		ProfileState state;
		MouseButtons originalZoomButton;

		/// <summary>
		/// Each pair's number (1 or 2) decides where AdjustCursor places its cursors when no width
		/// has been fixed yet.
		/// </summary>
		ProfileWidthCursorPair width1Cursors;
		ProfileWidthCursorPair width2Cursors;
		/// <summary>
		/// True while the cursors show the selected saved result. DrawChart then skips the live
		/// figures, since that result's own figures already show the spans. A cursor drag, a
		/// non-width selection or Uninitialize clears it.
		/// </summary>
		bool cursorIsSelectedResult = false;

		/// <summary>
		/// The live, unsaved result built from the current cursor positions; AddCommand_Execute
		/// adds it to the document and UpdateResult shows its values.
		/// </summary>
		WidthResult currentResult;

		/// <summary>
		/// isProfileLineChanging holds back UpdateState while the profile line moves, so
		/// intermediate positions are not saved to ProfileState; isSuspend makes the
		/// CurrentProfileResult setter only store the value.
		/// </summary>
		bool isProfileLineChanging = false, isSuspend;
		/// <summary>
		/// Until Initialize sets this, the CurrentProfileResult setter only stores the value,
		/// because the cursors are not yet on the chart.
		/// </summary>
		bool isInitialized = false;

		readonly M3DControlOperationManager operationManager;
		readonly MeasurementValueFigureOperation figureOperation;
		/// <summary>
		/// Maps each saved WidthResult to its two figures (Width1, Width2). Results_Added fills it,
		/// Results_Removed empties it, and figureOperation works on the same instance.
		/// </summary>
		ChartFigureManager figures = new ChartFigureManager();

		public ProfileWidthController(D3MeasurementDocument _document, ProfileChartCommandSet _chartCommands,
				MiraTo.M3DUI.Profile.D2.D2ProfileCommandSet _d2ProfileCommands, ResultListCommandSet _resultListCommands,
				ResultCountManager _resultCountManager, ProfileChartOperator _chartOperator, ChartControlSet _chartControl,
				ProfileMeasurementControlSet _profileMeasurementControl,
				ID2ProfileControl _d2ProfileControl, ID3ProfileControl _d3ProfileControl, ProfileChartDrawingSetting _drawingSetting, ProfileState _state) {
			this.document = _document;
			this.commands = _chartCommands;
			this.d2ProfileCommands = _d2ProfileCommands;
			this.resultListCommands = _resultListCommands;
			this.resultCountManager = _resultCountManager;
			this.chartOperator = _chartOperator;
			this.chartControl = _chartControl;
			this.profileMeasurementControl = _profileMeasurementControl;
			this.d2ProfileControl = _d2ProfileControl;
			this.d3ProfileControl = _d3ProfileControl;
			this.state = _state;

			// Each cursor's line width is scaled for the display through M3DApplicationScale
			// before the pairs take them.
			var cursor1 = new M3DChartColorLine();
			cursor1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor1.Width);
			var cursor2 = new M3DChartColorLine();
			cursor2.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor2.Width);
			this.width1Cursors = new ProfileWidthCursorPair(1, this, cursor1, cursor2);
			var cursor3 = new M3DChartColorLine();
			cursor3.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor3.Width);
			var cursor4 = new M3DChartColorLine();
			cursor4.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor4.Width);
			this.width2Cursors = new ProfileWidthCursorPair(2, this, cursor3, cursor4);

			// Routes chart mouse input; Initialize makes figureOperation the active operation and
			// Uninitialize clears it.
			this.operationManager = new M3DControlOperationManager(this.chartControl.Chart);
			this.figureOperation = new MeasurementValueFigureOperation(this.chartControl, this.figures);

			this.DrawingSetting = _drawingSetting;

			// Removal is subscribed for the controller's whole life and released only in Dispose,
			// whereas Added and SelectChanged are bound to Initialize and Uninitialize, so figures
			// of width results removed while the mode is inactive are still dropped.
			this.document.Results.Removed += Results_Removed;
		}

		public void Dispose() {
			this.document.Results.Removed -= Results_Removed;
		}

		public ProfileResult CurrentProfileResult {
			get {
				return this.currentProfileResult;
			}
			// Order matters: the cursors are first fitted to the new profile, then the result is
			// built from their positions. With a null profile AdjustCursor moves every cursor to 0
			// and the result is cleared.
			set {
				this.currentProfileResult = value;
				if (!isInitialized || isSuspend) return;

				this.width1Cursors.AdjustCursor();
				this.width2Cursors.AdjustCursor();

				if (currentProfileResult != null) {
					SetCurrentResult(CreateResult());
					if (!isProfileLineChanging) UpdateState();
				}
				else {
					SetCurrentResult(null);
				}
			}
		}

		/// <summary>
		/// Switching back to false replays the setter with the same profile, so the result is
		/// rebuilt and, now that the line has settled, UpdateState stores the cursor positions.
		/// </summary>
		public bool ProfileLineChanging {
			get { return isProfileLineChanging; }
			set {
				if (isProfileLineChanging == value) return;
				isProfileLineChanging = value;
				if (!isProfileLineChanging) {
					CurrentProfileResult = currentProfileResult;
				}
			}
		}

		#region ISubProfileController ÉÅÉìÉo

		/// <summary>
		/// Width mode holds no measurement condition; the setter ignores its value.
		/// </summary>
		public bool IsMeasurementConditionHolding {
			get { return false; }
			set { }
		}

		/// <summary>
		/// The getter reads the measurement control, while the setter keeps that control and the
		/// cursor pair's colour in step.
		/// </summary>
		public Color Width1Color {
			get { return this.profileMeasurementControl.Width1Color; }
			set {
				this.width1Cursors.Color = value;
				this.profileMeasurementControl.Width1Color = value;
			}
		}
		public Color Width2Color {
			get { return this.profileMeasurementControl.Width2Color; }
			set {
				this.width2Cursors.Color = value;
				this.profileMeasurementControl.Width2Color = value;
			}
		}
		ProfileChartDrawingSetting DrawingSetting { get; set; }

		/// <summary>
		/// The cursor pairs first receive their saved positions while still hidden; isInitialized
		/// is set only after all hooks are in place, so the CurrentProfileResult assignment below
		/// is the first one that moves cursors and builds a result.
		/// </summary>
		public void Initialize(IControllerInitializeParameter param) {
			this.isSuspend = false;

			this.width1Cursors.Initialize(chartControl, state.ProfileWidth1Cursor1, state.ProfileWidth1Cursor2, state.ProfileWidth1, state.ProfileWidthUnit);
			width1Cursors.DragCursor += cursors_DragCursor;
			this.width2Cursors.Initialize(chartControl, state.ProfileWidth2Cursor1, state.ProfileWidth2Cursor2, state.ProfileWidth2, state.ProfileWidthUnit);
			width2Cursors.DragCursor += cursors_DragCursor;

			// The zoom button is saved and turned off so that dragging on the chart moves cursors
			// or figures instead of zooming; Uninitialize restores it.
			this.originalZoomButton = this.chartControl.Chart.Zoom.MouseButton;
			this.chartControl.Chart.Zoom.MouseButton = MouseButtons.None;

			this.d2ProfileCommands.ParallelLinesCommand.Enabled = false;
			this.d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;
			this.d2ProfileControl.ShowValueControl(MiraTo.M3DUI.Profile.ProfileChartModeIndex.Width);
			this.d3ProfileControl.ShowValueControl(MiraTo.M3DUI.Profile.ProfileChartModeIndex.Width);

			// The chart's own V and H cursors are switched off in width mode and switched back on
			// by Uninitialize.
			chartControl.VCursor1.Active = false;
			chartControl.VCursor2.Active = false;
			chartControl.HCursor1.Active = false;
			chartControl.HCursor2.Active = false;

			this.operationManager.SetOperation(figureOperation);

			this.chartControl.Chart.M3DChartAfterDraw += Chart_AfterDraw;
			this.commands.Width1VisibleCommand.Checked = state.ProfileWidth1Visible;
			this.width1Cursors.Visible = this.commands.Width1VisibleCommand.Checked;
			this.commands.Width2VisibleCommand.Checked = state.ProfileWidth2Visible;
			this.width2Cursors.Visible = this.commands.Width2VisibleCommand.Checked;

			this.commands.Width1VisibleCommand.Execute += Width1VisibleCommand_Execute;
			this.commands.Width2VisibleCommand.Execute += Width2VisibleCommand_Execute;

			this.resultListCommands.AddCommand.Execute += AddCommand_Execute;
			this.document.Results.SelectChanged += Results_SelectChanged;
			this.document.Results.Added += Results_Added;

			this.isInitialized = true;
			// With a saved width result selected, its source profile becomes current and the
			// selected result replaces the one the setter built; Results_SelectChanged then puts
			// the cursors on its indices and marks them as showing that result.
			if (document.Results.IsSelected(typeof(WidthResult))) {
				var result = (WidthResult)document.Results.SelectedResult;
				CurrentProfileResult = result.SourceProfile;
				SetCurrentResult(result);
				Results_SelectChanged(null, EventArgs.Empty);
			}
			else {
				// Otherwise the stored profile is reassigned to itself so the setter, now that
				// isInitialized is true, places the cursors and builds a result.
				CurrentProfileResult = currentProfileResult;
			}

			chartOperator.Invalidate();
		}
		public void Uninitialize() {
			d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);
			d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);

			this.isInitialized = false;

			this.commands.Width1VisibleCommand.Execute -= Width1VisibleCommand_Execute;
			this.commands.Width2VisibleCommand.Execute -= Width2VisibleCommand_Execute;

			this.resultListCommands.AddCommand.Execute -= AddCommand_Execute;
			this.document.Results.SelectChanged -= Results_SelectChanged;
			this.document.Results.Added -= Results_Added;

			// The visibility checkboxes are saved to ProfileState so the next Initialize restores
			// them.
			this.state.ProfileWidth1Visible = this.commands.Width1VisibleCommand.Checked;
			this.state.ProfileWidth2Visible = this.commands.Width2VisibleCommand.Checked;

			this.chartControl.Chart.M3DChartAfterDraw -= Chart_AfterDraw;

			operationManager.SetOperation(null);

			width1Cursors.Uninitialize();
			width1Cursors.DragCursor -= cursors_DragCursor;
			width2Cursors.Uninitialize();
			width2Cursors.DragCursor -= cursors_DragCursor;
			cursorIsSelectedResult = false;

			// ParallelLinesCommand and SetNewBaseLineCommand, disabled in Initialize, are
			// re-enabled here; the latter only while parallel lines are on, as D2ProfileController sets it.
			this.d2ProfileCommands.ParallelLinesCommand.Enabled = true;
			this.d2ProfileCommands.SetNewBaseLineCommand.Enabled = this.d2ProfileCommands.ParallelLinesCommand.Checked;

			this.chartControl.Chart.Zoom.MouseButton = originalZoomButton;

			chartControl.VCursor1.Active = true;
			chartControl.VCursor2.Active = true;
			chartControl.HCursor1.Active = true;
			chartControl.HCursor2.Active = true;

			chartOperator.Invalidate();
		}
		/// <summary>
		/// While suspended, setting CurrentProfileResult only stores the value; Resume replays the
		/// stored profile through the setter to catch up.
		/// </summary>
		public void Suspend() {
			this.isSuspend = true;
		}

		public void Resume() {
			this.isSuspend = false;

			this.CurrentProfileResult = this.currentProfileResult;
		}

		public void DrawChart(Steema.TeeChart.Drawing.Graphics3D g) {
			// With no current profile every saved figure is hidden and nothing is drawn.
			if (this.CurrentProfileResult == null) {
				foreach (WidthResult result in figures.MeasurementResults) {
					foreach (IMeasurementValueFigure figure in figures[result]) {
						figure.Visible = false;
					}
				}
				return;
			}

			// Drawing is clipped to the chart's display bounds; the finally block removes the clip
			// even if a figure throws.
			g.ClipRectangle(this.chartControl.DisplayChartBounds);
			try {
				CalibrationUnit xCU = this.currentProfileResult.XYCalibration.Unit;
				CalibrationUnit yCU = this.currentProfileResult.ZCalibration.Unit;
				var chartG = new MiraTo.M3DApp.Profile.ChartDrawing.ProfileChartGraphics(this.chartControl, g);
				chartG.XAxisUnit = xCU;
				chartG.YAxisUnit = yCU;

				Color highlightColor = this.DrawingSetting.LineHighlightColor;
				Font labelFont = M3DApplicationScale.ScaleFont(this.DrawingSetting.LabelFont);
				float selectedWidth = M3DApplicationScale.GetProfileChartLineDrawingWidthF(2f);
				float width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(1f);
				// Counts only results on the current profile line, so a palette colour depends on
				// order among those. With three saved results where only the first and third lie
				// on the line, they get colours 0 and 1.
				int result2Index = 0;
				foreach (WidthResult result in figures.MeasurementResults) {
					if (this.CurrentProfileResult.IsSameProfileLine(result.SourceProfile)) {
						Color resultColor = this.DrawingSetting.GetLineColor(result2Index);
						result2Index++;

						IMeasurementValueFigure[] figureList = figures[result];
						var figureWidth1 = (ProfileWidthResultFigure)figureList[0];
						var figureWidth2 = (ProfileWidthResultFigure)figureList[1];

						figureWidth1.Visible = true;
						figureWidth2.Visible = true;
						// The selected result is drawn thicker (2 scaled units against 1) in the
						// Width1 and Width2 colours; the others take their palette colour.
						if (result == document.Results.SelectedResult) {
							figureWidth1.Thickness = selectedWidth;
							figureWidth2.Thickness = selectedWidth;
							figureWidth1.Color = this.Width1Color;
							figureWidth2.Color = this.Width2Color;
						}
						else {
							figureWidth1.Thickness = width;
							figureWidth2.Thickness = width;
							figureWidth1.Color = resultColor;
							figureWidth2.Color = resultColor;
						}
						// A figure under the pointer (IsPointed) has its measurement line drawn in
						// the highlight colour.
						figureWidth1.MeasurementLineColor = figureWidth1.IsPointed ? highlightColor : figureWidth1.Color;
						figureWidth2.MeasurementLineColor = figureWidth2.IsPointed ? highlightColor : figureWidth2.Color;
						figureWidth1.Label.Font = labelFont;
						figureWidth2.Label.Font = labelFont;

						figureWidth1.Draw(chartG);
						figureWidth2.Draw(chartG);
					}
					else {
						foreach (IMeasurementValueFigure figure in figures[result]) {
							figure.Visible = false;
						}
					}
				}

				// The live result is drawn as temporary figures only when the cursors are not
				// showing a saved result, and only for visible pairs.
				if (!cursorIsSelectedResult) {
					if (width1Cursors.Visible) {
						new ProfileWidthResultFigure(this.currentResult, "Width1", currentResult.Width1Indices[0], currentResult.Width1Indices[1]) {
							Thickness = width,
							MeasurementLineColor = this.Width1Color,
							Label = { Font = labelFont }
						}.Draw(chartG);
					}
					if (width2Cursors.Visible) {
						new ProfileWidthResultFigure(this.currentResult, "Width2", currentResult.Width2Indices[0], currentResult.Width2Indices[1]) {
							Thickness = width,
							MeasurementLineColor = this.Width2Color,
							Label = { Font = labelFont }
						}.Draw(chartG);
					}
				}
			}
			finally {
				g.UnClip();
			}
		}

		public void ClearWorkData() {
		}

		/// <summary>
		/// Both controls show the two widths formatted by MeasurementValueStringMaker, or empty
		/// strings when there is no result.
		/// </summary>
		public void UpdateResult() {
			if (this.currentResult != null) {
				var width1 = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.Width1);
				var width2 = MeasurementValueStringMaker.GetMeasurementString(this.currentResult.Width2);
				d2ProfileControl.ShowWidthResult(width1, width2);
				d3ProfileControl.ShowWidthResult(width1, width2);
			}
			else {
				d2ProfileControl.ShowWidthResult("", "");
				d3ProfileControl.ShowWidthResult("", "");
			}
		}

		public void BeginUpdateCurrentProfileResult() { }

		public void EndUpdateCurrentProfileResult() {
		}

		public void Memory() { }
		public void Restore() { }

		public void ChartViewInitialized() { }
		#endregion

		#region ÉCÉxÉìÉgÉnÉìÉhÉâ
		/// <summary>
		/// A repaint is requested and the pair is shown or hidden to match the toggled command.
		/// </summary>
		void Width1VisibleCommand_Execute(object sender, EventArgs e) {
			this.chartOperator.Invalidate();
			this.width1Cursors.Visible = commands.Width1VisibleCommand.Checked;
		}
		void Width2VisibleCommand_Execute(object sender, EventArgs e) {
			this.chartOperator.Invalidate();
			this.width2Cursors.Visible = commands.Width2VisibleCommand.Checked;
		}
		/// <summary>
		/// Nothing is added without a live result. The count limit is checked before adding and
		/// again after, so the user is told as soon as the last allowed width result has gone in.
		/// After adding, the saved result is selected and a fresh live result is built from the
		/// same cursors, so currentResult no longer refers to the added object.
		/// </summary>
		void AddCommand_Execute(object sender, EventArgs e) {
			if (currentResult == null) return;
			if (!this.resultCountManager.CanAddWidthResult) {
				M3DMessageBox.Show(ResultCountManager.MaximumWidthDataReachedMessage, MessageResource.MessageTitle);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			try {
				this.document.Results.Add(this.currentResult);
				this.document.Results.SelectedResult = this.currentResult;
				SetCurrentResult(CreateResult());
			}
			finally {
				Cursor.Current = Cursors.Default;
			}

			if (!this.resultCountManager.CanAddWidthResult) {
				M3DMessageBox.Show(ResultCountManager.MaximumWidthDataReachedMessage, MessageResource.MessageTitle);
			}
		}
		/// <summary>
		/// Selecting a saved width result moves all four cursors to the x positions of its stored
		/// indices on its source profile. currentProfileResult is set first because UpdateState
		/// reads its unit. Any other selection returns the cursors to live mode.
		/// </summary>
		void Results_SelectChanged(object sender, EventArgs e) {
			if (this.document.Results.IsSelected(typeof(WidthResult))) {
				var result = (WidthResult)this.document.Results.SelectedResult;
				var profile = result.SourceProfile;
				currentProfileResult = profile;

				width1Cursors.Cursor1Pos = profile.IndexToX(result.Width1Indices[0]);
				width1Cursors.Cursor2Pos = profile.IndexToX(result.Width1Indices[1]);
				width2Cursors.Cursor1Pos = profile.IndexToX(result.Width2Indices[0]);
				width2Cursors.Cursor2Pos = profile.IndexToX(result.Width2Indices[1]);
				cursorIsSelectedResult = true;

				UpdateState();

				SetCurrentResult(result);
			}
			else {
				cursorIsSelectedResult = false;
			}

			chartOperator.Invalidate();
		}
		/// <summary>
		/// Figures of removed width results are dropped, and the chart is repainted only if at
		/// least one was.
		/// </summary>
		void Results_Removed(object sender, ResultCollectionEventArgs args) {
			bool refresh = false;
			foreach (IMeasurementResult result in args.Results) {
				if (result is WidthResult) {
					figures.Remove((WidthResult)result);
					refresh = true;
				}
			}
			if (refresh)
				chartOperator.Invalidate();
		}
		/// <summary>
		/// Each added width result gets two figures: Width1 from Width1Indices, then Width2 from
		/// Width2Indices. DrawChart relies on this order when it reads figureList[0] and
		/// figureList[1].
		/// </summary>
		void Results_Added(object sender, ResultCollectionEventArgs args) {
			foreach (IMeasurementResult result in args.Results) {
				var widthResult = result as WidthResult;
				if (widthResult != null) {
					int[] indices = widthResult.Width1Indices;
					var figureWidth1 = new ProfileWidthResultFigure(widthResult, "Width1", indices[0], indices[1]);
					indices = widthResult.Width2Indices;
					var figureWidth2 = new ProfileWidthResultFigure(widthResult, "Width2", indices[0], indices[1]);
					figures.Add(result, new ProfileWidthResultFigure[] { figureWidth1, figureWidth2 });
				}
			}

		}

		/// <summary>
		/// A drag leaves selected-result mode; the result is rebuilt and the state saved within one
		/// chart update block before a redraw is requested.
		/// </summary>
		void cursors_DragCursor(object sender, EventArgs e) {
			this.cursorIsSelectedResult = false;
			using (this.chartControl.Chart.BeginUpdate()) {
				SetCurrentResult(CreateResult());
				UpdateState();
				chartControl.Chart.BeginRedraw();
			}
		}

		void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g) {
			DrawChart(g);
		}
		#endregion

		/// <summary>
		/// Cursor x positions become profile indices through XToIndex; returns null when no profile
		/// is current.
		/// </summary>
		WidthResult CreateResult() {
			if (this.currentProfileResult == null)
				return null;
			return new WidthResult(this.currentProfileResult.XToIndex(this.width1Cursors.Cursor1Pos), this.currentProfileResult.XToIndex(this.width1Cursors.Cursor2Pos),
					this.currentProfileResult.XToIndex(this.width2Cursors.Cursor1Pos), this.currentProfileResult.XToIndex(this.width2Cursors.Cursor2Pos),
					this.currentProfileResult);
		}

		void SetCurrentResult(WidthResult _result) {
			this.currentResult = _result;
			UpdateResult();
		}
		/// <summary>
		/// FixStatus first copies each pair's live positions and width into its status; those
		/// values, in the profile's XY unit, are then written to ProfileState so a later Initialize
		/// can restore them.
		/// </summary>
		void UpdateState() {
			this.width1Cursors.FixStatus();
			this.width2Cursors.FixStatus();
			state.ProfileWidth1Cursor1 = this.width1Cursors.Status.Cursor1Pos;
			state.ProfileWidth1Cursor2 = this.width1Cursors.Status.Cursor2Pos;
			state.ProfileWidth1 = this.width1Cursors.Status.Width;
			state.ProfileWidth2Cursor1 = this.width2Cursors.Status.Cursor1Pos;
			state.ProfileWidth2Cursor2 = this.width2Cursors.Status.Cursor2Pos;
			state.ProfileWidth2 = this.width2Cursors.Status.Width;
			state.ProfileWidthUnit = this.currentProfileResult.XYCalibration.Unit;

		}
	}
}
