/*
 * Lets the user measure valve abrasion loss on a profile chart with three pairs of vertical
 * cursors. The lime and red pairs each bound a range whose highest profile point CalcPeak finds,
 * and a gray line through the two peaks is redrawn whenever those pairs are dragged; the blue pair
 * only supplies two X positions. The measure command builds an ExtendValveAbrasionLoss from both
 * peaks and the blue positions, adds it to the document and stores the cursor statuses in the
 * settings. Document result events keep the figure manager in step with abrasion loss results.
 * Cursor setup needs a current profile, so InitSettings runs from Initialize or, failing that,
 * from the CurrentProfileResult setter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;

using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.Valve
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	internal class ExtendValnoTecValveTools : IExtendValnoTecTool
	{
		#region プライベート メンバ変数

		private readonly D3MeasurementDocument document;
		private readonly ExtendValnoTecValveCommandSet commands;
		private readonly ProfileChartOperator chartOperator;
		private readonly IProfileChartControl profileChartControl;
		private readonly ExtendProfileMouseOperation extendOperation;
		private ProfileResult currentProfileResult;
		/// <summary>
		/// True once InitSettings has set up the cursors with a profile; cleared by Uninitialize so
		/// the next Initialize or profile change sets them up again.
		/// </summary>
		private bool isInitializedTool;

		private static readonly Color CursorColor1 = Color.Lime;
		private static readonly Color CursorColor2 = Color.Red;
		private static readonly Color CursorColorCenter = Color.Blue;
		private ExtendVerticalCursorPair cursors1, cursors2, cursorsCenter;
		/// <summary>
		/// Draws the line through both peaks; a null LinearFunction means nothing is drawn.
		/// </summary>
		private ChartLinearFunction referenceLineChartDrawer;
		private static readonly Color LineColor = Color.Gray;

		private ExtendProfileMeasurementFigureManager figureManager;

		private ExtendValnoTecValveSettings ownSettings;

		#endregion


		#region 構築

		public ExtendValnoTecValveTools(
			D3MeasurementDocument _document,
			ExtendValnoTecValveCommandSet _commands,
			ExtendProfileSelectResultOperation _selectResultOperation,
			ExtendProfileMouseOperation _extendOperation,
			ProfileChartOperator _chartOperator,
			IProfileChartControl _profileChartControl,
			ExtendProfileMeasurementFigureManager _figureManager,
			ExtendValnoTecValveSettings _ownSettings )
		{
			this.document = _document;
			this.commands = _commands;
			this.chartOperator = _chartOperator;
			this.extendOperation = _extendOperation;
			this.profileChartControl = _profileChartControl;
			this.ownSettings = _ownSettings;
			this.cursors1 = new ExtendVerticalCursorPair( ExtendValnoTecValveTools.CursorColor1 );
			this.cursors2 = new ExtendVerticalCursorPair( ExtendValnoTecValveTools.CursorColor2 );
			this.cursorsCenter = new ExtendVerticalCursorPair( ExtendValnoTecValveTools.CursorColorCenter );
			// Attached here rather than in Initialize, so figures follow added and removed results
			// even while the tool is uninitialized.
			document.Results.Added += new ResultCollectionEventHandler( Results_Added );
			document.Results.Removed += new ResultCollectionEventHandler( Results_Removed );

			this.figureManager = _figureManager;

			ExtendProfileMeasurementFigureEdittingOperation editting = new ExtendProfileMeasurementFigureEdittingOperation(
				this.profileChartControl.ChartControls, this.figureManager, _selectResultOperation );
			_extendOperation.AddLabelEdittingOperation( editting );

			referenceLineChartDrawer = new ChartLinearFunction();
			referenceLineChartDrawer.Color = LineColor;
			referenceLineChartDrawer.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF( referenceLineChartDrawer.Thickness );
			// Results already in the document get figures now, since Added reports only later
			// additions.
			foreach ( IMeasurementResult result in _document.Results ) {
				this.AddNewFigure( result );
			}
		}

		#endregion


		#region IExtendTool メンバ


		public ProfileResult CurrentProfileResult
		{
			get
			{
				return this.currentProfileResult;
			}
			set
			{
				// Rebinds the cursors to the new profile and recomputes the line before the
				// one-time cursor setup. With a null value, the cursors keep their old profile and
				// InitSettings returns false, so setup waits for a real profile.
				this.currentProfileResult = value;
				SetCursorsProfile( value );
				cursors_DragCursor( null, EventArgs.Empty );

				if ( this.isInitializedTool == false ) {
					this.isInitializedTool = InitSettings();
				}
			}
		}

		public void Initialize()
		{
			// Command handlers are attached here and detached in Uninitialize, so calls should
			// alternate with Uninitialize to avoid attaching them twice.
			commands.DisplayCursorCommand.Execute += new EventHandler( DisplayCursorCommand_Execute );
			commands.MeasureCommand.Execute += new EventHandler( MeasureCommand_Execute );
			commands.FixCursorWidthCommand.Execute += new EventHandler( FixCursorWidthCommand_Execute );

			if ( this.isInitializedTool == false ) {
				this.isInitializedTool = InitSettings();
			}

			commands.DisplayCursorCommand.Checked = true;
			profileChartControl.ProfileMeasurementControls.ShowExtendMessage( ValnoTecResource.MessageValveMesureGuid );
		}

		public void Uninitialize()
		{
			// DragCursor is detached only from the first two pairs because InitSettings attaches
			// it only to them; the next InitSettings attaches it again.
			cursors1.Uninitialize();
			cursors1.DragCursor -= new EventHandler( cursors_DragCursor );
			cursors2.Uninitialize();
			cursors2.DragCursor -= new EventHandler( cursors_DragCursor );
			cursorsCenter.Uninitialize();
			// Clearing the line and invalidating removes the reference line from the chart.
			referenceLineChartDrawer.LinearFunction = null;
			chartOperator.Invalidate();
			commands.DisplayCursorCommand.Execute -= new EventHandler( DisplayCursorCommand_Execute );
			commands.MeasureCommand.Execute -= new EventHandler( MeasureCommand_Execute );
			commands.FixCursorWidthCommand.Execute -= new EventHandler( FixCursorWidthCommand_Execute );
			this.isInitializedTool = false;
		}

		public void DrawChart( Graphics3D _g )
		{
			// Only the reference line is drawn here, and only with a profile, displayed cursors
			// and two peaks at different X.
			if ( this.CurrentProfileResult == null ) {
				return;
			}
			if ( commands.DisplayCursorCommand.Checked == false ) {
				return;
			}
			ProfileChartGraphics g = new ProfileChartGraphics( profileChartControl.ChartControls, _g );

			if ( referenceLineChartDrawer.LinearFunction != null ) {
				referenceLineChartDrawer.Draw( g );
			}
		}

		#endregion


		#region プライベート メソッド

		private void MeasureCommand_Execute( object sender, EventArgs e )
		{
			try {
				// Any exception from computing peaks or adding the result shows the failure
				// message and skips the steps below, so the cursors stay displayed and no statuses
				// are saved.
				ExtendValveAbrasionLoss valveAbrasionLoss = new ExtendValveAbrasionLoss(
					this.currentProfileResult,
					CalcPeak(this.cursors1),
					CalcPeak(this.cursors2),
					this.cursorsCenter.Cursor1Pos,
					this.cursorsCenter.Cursor2Pos );
				this.document.Results.Add( valveAbrasionLoss );

				//多重起動防止
				commands.DisplayCursorCommand.Checked = false;

				//カーソルの状態保存
				var extendValnoTecValveSettings = ownSettings;
				// The saved statuses are what InitSettings uses instead of the default positions
				// the next time the cursors are set up.
				extendValnoTecValveSettings.Cursors1 = this.cursors1.Status;
				extendValnoTecValveSettings.Cursors2 = this.cursors2.Status;
				extendValnoTecValveSettings.CursorsCenter = this.cursorsCenter.Status;
			}
			catch {
				M3DMessageBox.Show( ValnoTecResource.FailAbrasionLossMeasurement );
			}
		}

		private void DisplayCursorCommand_Execute( object sender, EventArgs e )
		{
			// Shows or hides all three pairs together. Showing recomputes the line and hiding
			// clears it; the measure and width-fix commands are enabled only while the cursors are
			// shown.
			bool flag = commands.DisplayCursorCommand.Checked;
			this.cursors1.Visible = flag;
			this.cursors2.Visible = flag;
			this.cursorsCenter.Visible = flag;
			if ( flag ) {
				this.cursors_DragCursor( null, EventArgs.Empty );
			}
			else {
				referenceLineChartDrawer.LinearFunction = null;
				chartOperator.Invalidate();
			}
			commands.MeasureCommand.Enabled = flag;
			commands.FixCursorWidthCommand.Enabled = flag;
		}

		private void FixCursorWidthCommand_Execute( object sender, EventArgs e )
		{
			// Width fixing applies to all three pairs at once.
			this.cursors1.WidthFixed = commands.FixCursorWidthCommand.Checked;
			this.cursors2.WidthFixed = commands.FixCursorWidthCommand.Checked;
			this.cursorsCenter.WidthFixed = commands.FixCursorWidthCommand.Checked;
		}

		/// <summary>
		/// Returns the highest profile point between the pair's cursors, which may be in either
		/// order. The range is widened to the sample at or left of the lower cursor and the sample
		/// at or right of the upper one, so the scan covers the whole range; if the highest sample
		/// lies outside the cursors, its height is interpolated at the cursor. For samples at X 0,
		/// 1, 2, 3 with heights 5, 3, 2, 1 and cursors at 0.5 and 2.5, the peak is sample 0, so the
		/// line through (0, 5) and (1, 3) gives (0.5, 4).
		/// </summary>
		private PointD CalcPeak( ExtendVerticalCursorPair cursors )
		{
			double x1Lower, x1Upper;
			if(cursors.Cursor1Pos <= cursors.Cursor2Pos)
			{
				x1Lower = cursors.Cursor1Pos;
				x1Upper = cursors.Cursor2Pos;
			}
			else
			{
				x1Lower = cursors.Cursor2Pos;
				x1Upper = cursors.Cursor1Pos;
			}

			int index = this.currentProfileResult.XToIndex( x1Lower );
			if(this.currentProfileResult.IndexToX(index) > x1Lower)
			{
				--index;
			}
			int lowerIndex = index;
			index = this.currentProfileResult.XToIndex( x1Upper );
			if(this.currentProfileResult.IndexToX(index) < x1Upper)
			{
				++index;
			}
			int upperIndex = index;

			// Strict comparison keeps the first of equal maxima.
			int peak = lowerIndex;
			double y = this.currentProfileResult.AveHeightList[lowerIndex];
			for(int i=lowerIndex+1; i<=upperIndex; ++i)
			{
				double j = this.currentProfileResult.AveHeightList[i];
				if(y < j)
				{
					peak = i;
					y = j;
				}
			}
			double x3 = this.currentProfileResult.IndexToX(peak);
			// Only the widened end samples can lie outside the cursors; the interpolation uses the
			// peak's inner neighbour.
			if(x3 < x1Lower)
			{
				y = new LinearFunction(
					new PointD( this.currentProfileResult.IndexToX(peak),
					this.currentProfileResult.AveHeightList[peak] ),
					new PointD( this.currentProfileResult.IndexToX(peak+1),
					this.currentProfileResult.AveHeightList[peak+1])).Calc(x1Lower);
				x3 = x1Lower;
			}
			if(x3 > x1Upper)
			{
				y = new LinearFunction(
					new PointD( this.currentProfileResult.IndexToX(peak),
					this.currentProfileResult.AveHeightList[peak] ),
					new PointD( this.currentProfileResult.IndexToX(peak-1),
					this.currentProfileResult.AveHeightList[peak-1])).Calc(x1Upper);
				x3 = x1Upper;
			}
			return new PointD(x3,y);
		}

		/// <summary>
		/// 設定情報をカーソルに反映する
		/// </summary>
		private bool InitSettings()
		{
			if ( this.currentProfileResult == null ) {
				return false;
			}

			var extendValnoTecValveSettings = ownSettings;

			//カーソル初期化----
			ExtendCursorPairStatus defaultWidthFixedStatus = null;
			double meas = this.currentProfileResult.Length / 6.0;

			// カーソル1
			if ( extendValnoTecValveSettings.Cursors1 == null ) {
				ExtendCursorPairStatus cursorsDefaultStatus1 = new ExtendCursorPairStatus();
				cursorsDefaultStatus1.Cursor1Pos = Calibration.Convert( 1.0 * meas, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatus1.Unit );
				cursorsDefaultStatus1.Cursor2Pos = Calibration.Convert( 2.0 * meas, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatus1.Unit );
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = cursorsDefaultStatus1;
				}

				this.cursors1.Initialize(
					profileChartControl.ChartControls.Chart, true, cursorsDefaultStatus1, defaultWidthFixedStatus );
			}
			else {
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = extendValnoTecValveSettings.Cursors1;
				}

				this.cursors1.Initialize(
					profileChartControl.ChartControls.Chart, true, extendValnoTecValveSettings.Cursors1, defaultWidthFixedStatus );
			}

			this.cursors1.DragCursor += new EventHandler( cursors_DragCursor );
			// Reset so the next pair gets a width-fixed status only if its own branch sets one.
			defaultWidthFixedStatus = null;

			// カーソル2
			if ( extendValnoTecValveSettings.Cursors2 == null ) {
				ExtendCursorPairStatus cursorsDefaultStatus2 = new ExtendCursorPairStatus();
				cursorsDefaultStatus2.Cursor1Pos = Calibration.Convert( 4.0 * meas, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatus2.Unit );
				cursorsDefaultStatus2.Cursor2Pos = Calibration.Convert( 5.0 * meas, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatus2.Unit );
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = cursorsDefaultStatus2;
				}

				this.cursors2.Initialize(
					profileChartControl.ChartControls.Chart, true, cursorsDefaultStatus2, defaultWidthFixedStatus );
			}
			else {
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = extendValnoTecValveSettings.Cursors2;
				}

				this.cursors2.Initialize(
					profileChartControl.ChartControls.Chart, true, extendValnoTecValveSettings.Cursors2, defaultWidthFixedStatus );
			}

			this.cursors2.DragCursor += new EventHandler( cursors_DragCursor );
			defaultWidthFixedStatus = null;

			// カーソル中心
			if ( extendValnoTecValveSettings.CursorsCenter == null ) {
				ExtendCursorPairStatus cursorsDefaultStatusCenter = new ExtendCursorPairStatus();
				cursorsDefaultStatusCenter.Cursor1Pos = Calibration.Convert( 3.0 * meas - meas / 2.0, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatusCenter.Unit );
				cursorsDefaultStatusCenter.Cursor2Pos = Calibration.Convert( 3.0 * meas + meas / 2.0, this.currentProfileResult.XYCalibration.Unit, cursorsDefaultStatusCenter.Unit );
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = cursorsDefaultStatusCenter;
				}

				this.cursorsCenter.Initialize(
					profileChartControl.ChartControls.Chart, true, cursorsDefaultStatusCenter, defaultWidthFixedStatus );
			}
			else {
				if ( commands.FixCursorWidthCommand.Checked ) {
					defaultWidthFixedStatus = extendValnoTecValveSettings.CursorsCenter;
				}

				this.cursorsCenter.Initialize(
					profileChartControl.ChartControls.Chart, true, extendValnoTecValveSettings.CursorsCenter, defaultWidthFixedStatus );
			}
			//-----

			return true;
		}

		/// <summary>
		/// Recomputes both peaks and the line through them, then redraws. It also runs directly,
		/// with a null sender, when the profile changes or the cursors are shown.
		/// </summary>
		private void cursors_DragCursor( object sender, EventArgs e )
		{
			if ( this.currentProfileResult == null ) {
				return;
			}

			PointD peak1 = CalcPeak(this.cursors1);
			PointD peak2 = CalcPeak(this.cursors2);

			// Peaks at the same X give no line.
			if ( peak1.X == peak2.X ) {
				referenceLineChartDrawer.LinearFunction = null;
			}
			else {
				referenceLineChartDrawer.LinearFunction = new LinearFunction( peak1, peak2 );
			}
			chartOperator.Invalidate();
		}

		private void SetCursorsProfile( ProfileResult value )
		{
			// A null profile leaves the cursors bound to their previous profile.
			if(value == null) {
				return;
			}

			this.cursors1.CurrentProfileResult = value;
			this.cursors2.CurrentProfileResult = value;
			this.cursorsCenter.CurrentProfileResult = value;
			cursors_DragCursor( null, EventArgs.Empty );
		}

		private void Results_Added( object sender, ResultCollectionEventArgs args )
		{
			foreach ( IMeasurementResult resulte in args.Results ) {
				this.AddNewFigure( resulte );
			}
		}

		private void AddNewFigure( IMeasurementResult result )
		{
			// Only abrasion loss results get a figure; other result types are ignored here and in
			// Results_Removed.
			ExtendValveAbrasionLoss valveWearHeight = result as ExtendValveAbrasionLoss;
			if ( valveWearHeight != null ) {
				this.figureManager.Add( ExtendValveAbrasionLossMeasurementFigure.Create( valveWearHeight ) );
			}
		}

		private void Results_Removed( object sender, ResultCollectionEventArgs args )
		{
			foreach ( IMeasurementResult resulte in args.Results ) {
				if ( resulte is ExtendValveAbrasionLoss ) {
					this.figureManager.Remove( (ExtendValveAbrasionLoss)resulte );
				}
			}
		}

		#endregion
	}
}
