/*
 * Lets the user fit two straight lines to a measured profile by placing vertical cursor pairs,
 * then builds an ExtendVsiAbrasionLoss result from the two lines and an origin width and adds it
 * to the document. Setting CurrentProfileResult drives setup: Initialize waits for a profile,
 * wires the commands and calls BeginCursorMode, which picks the cursor mode and starts the step
 * machine in BeginOperation. In one-cursor modes the second line comes either from a slope entered
 * after Next or from a two-point pick followed by a line drag. Lines are kept in chart units and
 * converted to a common unit for slopes and measurement. Document result events keep the figure
 * manager in step with the VSI results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using System.Linq;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI {
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	/// <summary>
	/// The host calls DrawChart to paint this tool's lines and marks; everything else is driven by
	/// command, cursor-drag, editing-operation and document events hooked up here.
	/// </summary>
	class ExtendValnoTecVsiTools : IExtendValnoTecTool { // Vickers Slope Intercept
		private readonly D3MeasurementDocument                        document;
		private readonly ExtendValnoTecVsiCommandSet                     commands;
		private readonly ProfileChartOperator                         chartOperator;
		private readonly IProfileChartControl                         profileChartControl;
		private readonly ExtendProfileMouseOperation                  extendOperation;
		/// <summary>
		/// Lets Initialize be called before a profile exists; it then records WaitingProfileResult,
		/// and the CurrentProfileResult setter finishes the job.
		/// </summary>
		private ToolInitializeStatus                                  initializStatus;
		private ProfileResult currentProfileResult;
		/// <summary>
		/// Units of the previous profile, compared by the setter to decide whether the cursor lines
		/// can simply be refitted; Uninitialize clears them so the next profile counts as the first
		/// one.
		/// </summary>
		private CalibrationUnit? prevProfileResultXYUnit;
		private CalibrationUnit? prevProfileResultZUnit;
		private readonly Color                                        CursorColor1 = Color.Lime;
		private readonly Color                                        CursorColor2 = Color.Red;
		/// <summary>
		/// Unit the value in OriginSizeCommand is currently expressed in; ConvertOriginWidth
		/// converts from it whenever a new profile arrives.
		/// </summary>
		private CalibrationUnit                                       originWidthCtrlUnit;
		/// <summary>
		/// cursors1 feeds line1ChartDrawer and cursors2 feeds line2ChartDrawer;
		/// NormalizeCursorsPosition keeps cursors1 as the left-hand pair.
		/// </summary>
		private ExtendVerticalCursorPair                              cursors1;
		private ExtendVerticalCursorPair                              cursors2;
		private readonly Color                                        LineColor = Color.Gray;
		/// <summary>
		/// Marks the first line as fixed while the second line is being set; UpdateCursorVisible
		/// puts LineColor back.
		/// </summary>
		private readonly Color                                        LineColorFix = Color.Gold;
		private ChartLinearFunction                                   line1ChartDrawer;
		private ChartLinearFunction                                   line2ChartDrawer;
		private ExtendVsiLineOperation                                lineOperation;
		private ExtendProfileMeasurementFigureManager                 figureManager;
		private ExtendValnoTecVsiSettings ownSettings;
		private CursorMode                                            cursorMode;
		/// <summary>
		/// Both equals Left | Right, so the "&amp; Left" tests below are true for both Left and
		/// Both; only Right picks cursors2 as the first pair.
		/// </summary>
		[Flags]
		private enum CursorMode {
			Left = 1,
			Right = 2,
			Both = 3
		}
		/// <summary>
		/// The numeric order matters: EnableControl compares statuses with &lt;= and &gt;=, and
		/// Next/Back step by adding or subtracting one.
		/// </summary>
		private enum OperationStatus {
			CursorBoth,
			OneCursorFirstLine,
			OneCursor2Point,
			OneCursorSecondLine
		}
		private enum ToolInitializeStatus {
			Uninitialized,
			WaitingProfileResult,
			Initialized
		}
		private OperationStatus                                       operationStatus;
		/// <summary>
		/// Exists only during OneCursor2Point; lineOperation exists only during
		/// OneCursorSecondLine, and BeginOperation removes both before each step.
		/// </summary>
		private ExtendVsi2PointOperation                              point2Operation;
		private readonly Color                                        Line2PointColor = Color.Lime;
		private readonly int                                          Line2PointThickness = 1;
		private readonly int                                          Line2PointSize = 11;
		/// <summary>
		/// Handed to the two-point operation and drawn by DrawChart only while visible; both start
		/// hidden.
		/// </summary>
		private ChartCrossMark                                        line2Point1;
		private ChartCrossMark                                        line2Point2;

		/// <summary>
		/// Sets up drawers and cross marks scaled for the chart, and hooks the document result
		/// events so figures track VSI results even before Initialize runs.
		/// </summary>
		public ExtendValnoTecVsiTools( D3MeasurementDocument _document, ExtendValnoTecVsiCommandSet _commands, ExtendProfileSelectResultOperation _selectResultOperation, ExtendProfileMouseOperation _extendOperation, ProfileChartOperator _chartOperator, IProfileChartControl _profileChartControl, ExtendProfileMeasurementFigureManager _figureManager, ExtendValnoTecVsiSettings _ownSettings ) {
			this.document       = _document;
			this.commands       = _commands;
			this.chartOperator  = _chartOperator;
			this.extendOperation = _extendOperation;
			this.ownSettings    = _ownSettings;
			this.cursors1 = new ExtendVerticalCursorPair(this.CursorColor1);
			this.cursors2 = new ExtendVerticalCursorPair(this.CursorColor2);
			this.profileChartControl = _profileChartControl;
			this.line1ChartDrawer = new ChartLinearFunction();
			this.line1ChartDrawer.Color = this.LineColor;
			this.line1ChartDrawer.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF( this.line1ChartDrawer.Thickness );
			this.line2ChartDrawer = new ChartLinearFunction();
			this.line2ChartDrawer.Color = this.LineColor;
			this.line2ChartDrawer.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF( this.line2ChartDrawer.Thickness );
			this.line2Point1 = new ChartCrossMark();
			this.line2Point1.Color  = this.Line2PointColor;
			this.line2Point1.Size   = M3DApplicationScale.GetProfileChartLineDrawingWidth( this.Line2PointSize );
			this.line2Point1.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidth( this.Line2PointThickness );
			this.line2Point1.Visible = false;
			this.line2Point2 = new ChartCrossMark();
			this.line2Point2.Color  = this.Line2PointColor;
			this.line2Point2.Size   = M3DApplicationScale.GetProfileChartLineDrawingWidth( this.Line2PointSize );
			this.line2Point2.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidth( this.Line2PointThickness );
			this.line2Point2.Visible = false;

			this.document.Results.Added   += this.Results_Added;
			this.document.Results.Removed += this.Results_Removed;

			this.figureManager = _figureManager;
			var editingOperation = new ExtendProfileMeasurementFigureEdittingOperation(this.profileChartControl.ChartControls, this.figureManager, _selectResultOperation);
			_extendOperation.AddLabelEdittingOperation( editingOperation );
			// Creates figures for results already in the document; AddNewFigure ignores any result
			// that is not an ExtendVsiAbrasionLoss.
			foreach( IMeasurementResult result in _document.Results )
				this.AddNewFigure( result );

			// The upper bound matches the clamp in SafeSetOriginWidthCtrl.
			commands.OriginSizeCommand.Minimum     = 0;
			commands.OriginSizeCommand.Maximum     = int.MaxValue;
		}

		public ProfileResult CurrentProfileResult {
			get { return this.currentProfileResult; }
			// The origin width is converted first, while originWidthCtrlUnit still holds the old
			// unit; a null value is stored and otherwise ignored.
			set { 
					this.currentProfileResult = value;
					this.ConvertOriginWidth( value );

					if( this.currentProfileResult != null ) {
						this.cursors1.CurrentProfileResult = this.currentProfileResult;
						this.cursors2.CurrentProfileResult = this.currentProfileResult;
						// Read the old units before they are overwritten so they can be compared
						// below.
						var oldUnitXY = this.prevProfileResultXYUnit;
						var oldUnitZ  = this.prevProfileResultZUnit;
						this.prevProfileResultXYUnit = this.currentProfileResult.XYCalibration.Unit;
						this.prevProfileResultZUnit  = this.currentProfileResult.ZCalibration.Unit;

						// Completes an Initialize call that was deferred for lack of a profile.
						if( this.initializStatus == ToolInitializeStatus.WaitingProfileResult ) {
							this.Initialize();
						} else if( this.initializStatus == ToolInitializeStatus.Initialized ) {
							// With unchanged units (or the first profile since initialization)
							// only the visible lines are refitted to the new data; otherwise
							// BeginCursorMode reapplies the saved or default cursor positions and
							// restarts at the first step.
							if( oldUnitXY == null ||
								( oldUnitXY == this.currentProfileResult.XYCalibration.Unit &&
								  oldUnitZ  == this.currentProfileResult.ZCalibration.Unit )
								){
								if( this.cursors1.Visible == true ) {
									this.UpdateCursorLine( this.cursors1, this.line1ChartDrawer );
								}
								if( this.cursors2.Visible == true ) {
									this.UpdateCursorLine( this.cursors2, this.line2ChartDrawer );
								}
								// Redraws only when at least one line could have changed.
								if( this.cursors1.Visible == true || this.cursors2.Visible == true ) {
									this.chartOperator.Invalidate();
								}
							} else {
								this.BeginCursorMode();
							}
						}
					}
				}
		}

		/// <summary>
		/// Left and Both give cursors1, Right gives cursors2; SecondLineCursor and the two line
		/// getters below follow the same rule, so in Right mode the single user-placed pair is
		/// cursors2.
		/// </summary>
		private ExtendVerticalCursorPair FirstLineCursor {
			get {
				if( (this.cursorMode & CursorMode.Left) == 0 )
					return this.cursors2;
				else
					return this.cursors1;
			}
		}
		private ExtendVerticalCursorPair SecondLineCursor {
			get {
				if( (this.cursorMode & CursorMode.Left) == 0 )
					return this.cursors1;
				else
					return this.cursors2;
			}
		}
		private ChartLinearFunction FirstLine {
			get {
				if( (this.cursorMode & CursorMode.Left) == 0 )
					return this.line2ChartDrawer;
				else
					return this.line1ChartDrawer;
			}
		}
		private ChartLinearFunction SecondLine {
			get {
				if( (this.cursorMode & CursorMode.Left) == 0 )
					return this.line1ChartDrawer;
				else
					return this.line2ChartDrawer;
			}
		}

		#region Public Method
		/// <summary>
		/// Without a profile only the waiting status is recorded. Otherwise it resets the commands,
		/// loads the origin width from settings, places both cursor pairs from saved status or
		/// defaults, subscribes to the commands and starts cursor mode.
		/// </summary>
		public void Initialize() {
			if( this.currentProfileResult == null ) {
				this.initializStatus = ToolInitializeStatus.WaitingProfileResult;
				return;
			}

			var settings = this.ownSettings;

			// Display is switched on and the mode forced to Both, so the BeginCursorMode call at
			// the end starts in CursorBoth.
			this.commands.DisplayCursorCommand.Checked = true;
			this.commands.UseDefaultOriginalSizeCommand.Checked = settings.UseDefaultOrizinalSize;
			this.commands.CursorModeCommand.SelectedValue = ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Both;

			// Set before the width is written so a later ConvertOriginWidth converts from the
			// right unit.
			this.originWidthCtrlUnit = this.currentProfileResult.XYCalibration.Unit;
			double origWidth = 0;
			if( settings.UseDefaultOrizinalSize ) {
				origWidth = Calibration.Convert( settings.DefaultOriginalSize, settings.DefaultOriginalSizeUnit, this.currentProfileResult.XYCalibration.Unit );
				this.commands.OriginSizeCommand.Enabled = false;
			} else {
				origWidth = Calibration.Convert( settings.OriginalSize, settings.OriginalSizeUnit, this.currentProfileResult.XYCalibration.Unit );
				this.commands.OriginSizeCommand.Enabled = true;
			}
			SafeSetOriginWidthCtrl( origWidth );

			ExtendCursorPairStatus copyStatus = null;
			// Default positions split the profile into sixths: for a length of 600, cursors1 sits
			// at 100 and 200 and cursors2 at 400 and 500.
			double reFixWidth = this.currentProfileResult.Length / 6;
			if( settings.Cursors1 == null ) {
				var tempStatus = new ExtendCursorPairStatus();
				tempStatus.Cursor1Pos = 1 * reFixWidth;
				tempStatus.Cursor2Pos = 2 * reFixWidth;
				tempStatus.Unit = this.currentProfileResult.XYCalibration.Unit;
				// A width-fixed status is passed only when moving pairs is on, so the pair moves
				// with a fixed spacing.
				if( this.commands.MovingPairsCommand.Checked )
					copyStatus = tempStatus;
				this.cursors1.Initialize( this.profileChartControl.ChartControls.Chart, true, tempStatus, copyStatus );
			} else {
				if( this.commands.MovingPairsCommand.Checked )
					copyStatus = settings.Cursors1;
				this.cursors1.Initialize( this.profileChartControl.ChartControls.Chart, true, settings.Cursors1, copyStatus );
			}
			this.cursors1.DragCursor += this.cursors1_DragCursor;
			// Called directly once to fit and draw the initial line; the handler's null-profile
			// guard cannot trip here because that case returned above.
			this.cursors1_DragCursor( null, EventArgs.Empty );

			copyStatus = null;
			if( settings.Cursors2 == null ) {
				var tempStatus = new ExtendCursorPairStatus();
				tempStatus.Cursor1Pos = 4 * reFixWidth;
				tempStatus.Cursor2Pos = 5 * reFixWidth;
				tempStatus.Unit = this.currentProfileResult.XYCalibration.Unit;
				if( this.commands.MovingPairsCommand.Checked )
					copyStatus = tempStatus;
				this.cursors2.Initialize( this.profileChartControl.ChartControls.Chart, true, tempStatus, copyStatus );
			} else {
				if( this.commands.MovingPairsCommand.Checked )
					copyStatus = settings.Cursors2;
				this.cursors2.Initialize( this.profileChartControl.ChartControls.Chart, true, settings.Cursors2, copyStatus );
			}
			this.cursors2.DragCursor += this.cursors2_DragCursor;
			this.cursors2_DragCursor( null, EventArgs.Empty );

			this.commands.CursorModeCommand.Execute            += this.CursorModeCommand_Execute;
			this.commands.UseDefaultOriginalSizeCommand.Execute += this.UseDefaultOriginalSizeCommand_Execute;
			this.commands.MovingPairsCommand.Execute           += this.MovingPairsCommand_Execute;
			this.commands.MeasureCommand.Execute               += this.MeasureCommand_Execute;
			this.commands.AnglesCopyCommand.Execute            += this.AnglesCopyCommand_Execute;
			this.commands.NextCommand.Execute                  += this.NextCommand_Execute;
			this.commands.BackCommand.Execute                  += this.BackCommand_Execute;
			this.commands.DisplayCursorCommand.Execute         += this.DisplayCursorCommand_Execute;

			// Set before BeginCursorMode so later profile changes take the Initialized branch of
			// the setter.
			this.initializStatus = ToolInitializeStatus.Initialized;

			this.BeginCursorMode();
		}

		/// <summary>
		/// Full teardown happens only after a completed Initialize; the units and status are reset
		/// in every case, which also cancels a pending wait for a profile.
		/// </summary>
		public void Uninitialize() {
			if( this.initializStatus == ToolInitializeStatus.Initialized ) {
				this.TerminalteChartOperation();
				if( this.lineOperation != null ) {
					this.lineOperation.EndDrag -= this.lineOperation_EndDrag;
					this.extendOperation.RemoveEdittingOperation( this.lineOperation );
					this.lineOperation = null;
				}
				if( this.point2Operation != null ) {
					this.point2Operation.Completed -= this.Point2Operation_Completed;
					this.extendOperation.RemoveEdittingOperation( this.point2Operation );
					this.point2Operation = null;
				}

				this.cursors1.Uninitialize();
				this.cursors1.DragCursor  -= this.cursors1_DragCursor;
				this.cursors2.Uninitialize();
				this.cursors2.DragCursor  -= this.cursors2_DragCursor;
				// Clearing the functions makes DrawChart skip both lines.
				this.line1ChartDrawer.LinearFunction = null;
				this.line2ChartDrawer.LinearFunction = null;
				this.chartOperator.Invalidate();

				this.commands.CursorModeCommand.Execute            -= this.CursorModeCommand_Execute;
				this.commands.UseDefaultOriginalSizeCommand.Execute -= this.UseDefaultOriginalSizeCommand_Execute;
				this.commands.MovingPairsCommand.Execute           -= this.MovingPairsCommand_Execute;
				this.commands.MeasureCommand.Execute               -= this.MeasureCommand_Execute;
				this.commands.AnglesCopyCommand.Execute            -= this.AnglesCopyCommand_Execute;
				this.commands.NextCommand.Execute                  -= this.NextCommand_Execute;
				this.commands.BackCommand.Execute                  -= this.BackCommand_Execute;
			}

			this.prevProfileResultXYUnit = null;
			this.prevProfileResultZUnit  = null;
			this.initializStatus = ToolInitializeStatus.Uninitialized;
		}
		#endregion

		#region IExtendValnoTecTool Members
		/// <summary>
		/// Draws only lines that currently have a function and cross marks that are visible;
		/// nothing is drawn without a profile.
		/// </summary>
		public void DrawChart( Graphics3D g ) {
			if( this.CurrentProfileResult == null )
				return;

			var graphics = new ProfileChartGraphics( this.profileChartControl.ChartControls, g );
			if( this.line1ChartDrawer.LinearFunction != null )
				this.line1ChartDrawer.Draw( graphics );
			if( this.line2ChartDrawer.LinearFunction != null )
				this.line2ChartDrawer.Draw( graphics );
			if( this.line2Point1.Visible == true ) {
				this.line2Point1.Draw( graphics );
			}
			if( this.line2Point2.Visible == true ) {
				this.line2Point2.Draw( graphics );
			}
		}
		#endregion

		#region Commad
		private void CursorModeCommand_Execute( object sender, EventArgs e ) {
			this.BeginCursorMode();
		}
		/// <summary>
		/// Maps the selected method to a cursor mode (Left2Point shares Left, Right2Point shares
		/// Right); a value matching no case keeps the previous mode.
		/// </summary>
		private void BeginCursorMode() {
			// make cursor mode
			switch( this.commands.CursorModeCommand.SelectedValue ) {
				case ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Both:
					this.cursorMode = ExtendValnoTecVsiTools.CursorMode.Both;
					break;
				case ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Left:
				case ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Left2Point:
					this.cursorMode = ExtendValnoTecVsiTools.CursorMode.Left;
					break;
				case ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Right:
				case ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Right2Point:
					this.cursorMode = ExtendValnoTecVsiTools.CursorMode.Right;
					break;
			}

			// Cursor pairs are reset to the saved or default positions from settings, so positions
			// dragged since the last measurement are discarded; this relies on
			// currentProfileResult being set.
			var settings = this.ownSettings;

			ExtendCursorPairStatus selfStatus;
			double reFixWidth = this.currentProfileResult.Length / 6;
			if( settings.Cursors1 == null ) {
				var tempStatus = new ExtendCursorPairStatus();
				tempStatus.Cursor1Pos = 1 * reFixWidth;
				tempStatus.Cursor2Pos = 2 * reFixWidth;
				tempStatus.Unit = this.currentProfileResult.XYCalibration.Unit;
				this.cursors1.SetStatus( tempStatus, (this.commands.MovingPairsCommand.Checked ? tempStatus : null) );
			} else {
				this.cursors1.SetStatus( settings.Cursors1, (this.commands.MovingPairsCommand.Checked ? settings.Cursors1 : null) );
			}
			if( settings.Cursors2 == null ) {
				var tempStatus = new ExtendCursorPairStatus();
				tempStatus.Cursor1Pos = 4 * reFixWidth;
				tempStatus.Cursor2Pos = 5 * reFixWidth;
				tempStatus.Unit = this.currentProfileResult.XYCalibration.Unit;
				this.cursors2.SetStatus( tempStatus, (this.commands.MovingPairsCommand.Checked ? tempStatus : null) );
			} else {
				this.cursors2.SetStatus( settings.Cursors2, (this.commands.MovingPairsCommand.Checked ? settings.Cursors2 : null ) );
			}
			// Orders the pairs so cursors1 is the left one before the first step refits the lines.
			this.NormalizeCursorsPosition();

			this.BeginOperation( this.cursorMode == ExtendValnoTecVsiTools.CursorMode.Both ? OperationStatus.CursorBoth : OperationStatus.OneCursorFirstLine );
		}
		/// <summary>
		/// Drives the step machine: any active chart operation is removed first, so at most one of
		/// point2Operation and lineOperation exists, then the step's lines, cursors, controls and
		/// guide message are set.
		/// </summary>
		private void BeginOperation( OperationStatus status ) {
			// chart operation
			this.TerminalteChartOperation();

			this.operationStatus = status;
			switch( this.operationStatus ) {
				case OperationStatus.CursorBoth:
				case OperationStatus.OneCursorFirstLine:
					this.UpdateCursorVisible();
					break;
				case OperationStatus.OneCursor2Point:
					// The first line is fixed in gold and its cursors hidden so it cannot be
					// dragged while the second line is picked.
					this.FirstLine.Color = this.LineColorFix;
					this.FirstLineCursor.Visible = false;

					// The two-point operation is inserted at the front of the editing operations,
					// whereas the line operation below is appended.
					this.InitializeChart2PointOperation( this.SecondLine );
					break;
				case OperationStatus.OneCursorSecondLine:
					this.FirstLine.Color = this.LineColorFix;
					this.FirstLineCursor.Visible = false;

					this.InitializeChartLineOperation( this.SecondLine );
					break;
			}
			this.chartOperator.Invalidate();

			// update control
			this.EnableControl();

			// message
			string message = "";
			switch( this.operationStatus ) {
				case OperationStatus.CursorBoth:
					message = MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.MessageVsiMode1MesureGuid;
					break;
				case OperationStatus.OneCursorFirstLine:
					message = MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.MessageVsiMode2NextGuid;
					break;
				case OperationStatus.OneCursor2Point:
					message = MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.MessageVsiSet2PointGuid;
					break;
				case OperationStatus.OneCursorSecondLine:
					message = MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.MessageVsiMode2MeasureGuid;
					break;
			}
			this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage( message );
		}

		/// <summary>
		/// The operation gets the two cross marks and the line to set; its Completed event moves on
		/// to OneCursorSecondLine.
		/// </summary>
		private void InitializeChart2PointOperation( ChartLinearFunction line ) {
			this.point2Operation = new ExtendVsi2PointOperation(this.chartOperator, this.profileChartControl.ChartControls, this.line2Point1, this.line2Point2, line);
			this.extendOperation.InsertEdittingOperationToFirst(this.point2Operation);
			this.point2Operation.Completed += this.Point2Operation_Completed;
		}
		private void InitializeChartLineOperation( ChartLinearFunction line ) {
			this.lineOperation = new ExtendVsiLineOperation(this.chartOperator, this.profileChartControl.ChartControls, line);
			this.extendOperation.AddEdittingOperation(this.lineOperation);
			this.lineOperation.EndDrag += this.lineOperation_EndDrag;
		}
		private void TerminalteChartOperation() {
			if( this.point2Operation != null ) {
				this.point2Operation.Completed -= this.Point2Operation_Completed;
				this.extendOperation.RemoveEdittingOperation( this.point2Operation );
				this.point2Operation = null;
			}
			if( this.lineOperation != null ) {
				this.lineOperation.EndDrag -= this.lineOperation_EndDrag;
				this.extendOperation.RemoveEdittingOperation( this.lineOperation );
				this.lineOperation = null;
			}
		}
		private void Point2Operation_Completed( object sender, EventArgs e ) {
			this.BeginOperation( OperationStatus.OneCursorSecondLine );
		}

		/// <summary>
		/// Relies on the enum order CursorBoth, OneCursorFirstLine, OneCursor2Point,
		/// OneCursorSecondLine: mode and pair options only in the first two, Back from the
		/// two-point step on, Next only at OneCursorFirstLine, Measure at CursorBoth or
		/// OneCursorSecondLine.
		/// </summary>
		private void EnableControl() {
			this.commands.OriginSizeCommand.Enabled            = !this.commands.UseDefaultOriginalSizeCommand.Checked;
			this.commands.DisplayCursorCommand.Enabled         = (int)this.operationStatus <= (int)OperationStatus.OneCursorFirstLine;
			// With the cursors hidden every step command is off; only the origin size and the
			// display toggle keep their state.
			if( this.commands.DisplayCursorCommand.Checked == false ) {
				this.commands.CursorModeCommand.Enabled = false;
				this.commands.MovingPairsCommand.Enabled = false;
				this.commands.AnglesCopyCommand.Enabled  = false;
				this.commands.BackCommand.Visible        = false;
				this.commands.NextCommand.Enabled        = false;
				this.commands.MeasureCommand.Enabled     = false;
			} else {
				this.commands.CursorModeCommand.Enabled            = (int)this.operationStatus <= (int)OperationStatus.OneCursorFirstLine;
				this.commands.MovingPairsCommand.Enabled           = (int)this.operationStatus <= (int)OperationStatus.OneCursorFirstLine;
				this.commands.AnglesCopyCommand.Enabled            = this.operationStatus == OperationStatus.CursorBoth;
				this.commands.BackCommand.Visible                  = (int)this.operationStatus >= (int)OperationStatus.OneCursor2Point;
				this.commands.BackCommand.Enabled                  = (int)this.operationStatus >= (int)OperationStatus.OneCursor2Point;
				this.commands.NextCommand.Enabled                  = this.operationStatus == OperationStatus.OneCursorFirstLine;
				this.commands.MeasureCommand.Enabled               = this.operationStatus == OperationStatus.CursorBoth ||
																	 this.operationStatus == OperationStatus.OneCursorSecondLine;
			}
		}

		/// <summary>
		/// Resets both lines to LineColor, undoing the fixed colour, and either refits each line
		/// from its cursors or clears it; the second pair shows only in Both mode.
		/// </summary>
		private void UpdateCursorVisible() {
			Action<ExtendVerticalCursorPair, ChartLinearFunction, bool> displayCursor = ( cursor, line, visible ) => {
																						line.Color = this.LineColor;
																						if( visible == true ) {
																							this.UpdateCursorLine( cursor, line );
																						} else {
																							line.LinearFunction = null;
																						}
																						cursor.Visible = visible;
																						};
			displayCursor( this.FirstLineCursor, this.FirstLine, this.commands.DisplayCursorCommand.Checked );
			displayCursor( this.SecondLineCursor, this.SecondLine, this.commands.DisplayCursorCommand.Checked && this.cursorMode == ExtendValnoTecVsiTools.CursorMode.Both );
		}
		/// <summary>
		/// The line is cleared first, so if the two cursors fall on the same profile index or the
		/// fit fails no line is drawn.
		/// </summary>
		private void UpdateCursorLine( ExtendVerticalCursorPair cursors, ChartLinearFunction drawer ) {
			drawer.LinearFunction = null;

			int index1 = this.currentProfileResult.XToIndex( cursors.Cursor1Pos );
			int index2 = this.currentProfileResult.XToIndex( cursors.Cursor2Pos );
			if( index1 == index2 )
				return;

			// The fit through the two indices comes back in the common unit and is converted to
			// chart units for drawing.
			var result = ExtendLineTool.MakeMeasureResult( new List<int>{index1, index2}, this.currentProfileResult );
			if( result == null )
				return;

			var lineFunc = this.ConvertNormalizedLineToChartUnit( result.Func );
			drawer.LinearFunction = lineFunc;
		}

		private void DisplayCursorCommand_Execute( object sender, EventArgs e ) {
			// In Both mode the pairs are reordered when shown again so cursors1 stays on the left.
			if( this.cursorMode == ExtendValnoTecVsiTools.CursorMode.Both &&
				this.commands.DisplayCursorCommand.Checked == true ) {
				this.NormalizeCursorsPosition();
			}

			this.UpdateCursorVisible();
			this.chartOperator.Invalidate();
			this.EnableControl();
		}

		/// <summary>
		/// For plain Left or Right the second line is built from a slope entered through
		/// VsiSlopeSettingController, seeded with the first line's slope in the common unit, and
		/// the two-point step is skipped.
		/// </summary>
		private void NextCommand_Execute( object sender, EventArgs e ) {
			if( this.commands.CursorModeCommand.SelectedValue == ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Left ||
				this.commands.CursorModeCommand.SelectedValue == ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Right ) {
				var beforeLine = this.FirstLine.LinearFunction;
				if( beforeLine == null ) {
					M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.InvalidVsiSlopeAngle );
					return;
				}
				var beforeLineNormalized = this.NormalizeChartLine( beforeLine );

				var slopeController = new VsiSlopeSettingController( this.ownSettings );
				var newSlope = slopeController.Do( beforeLineNormalized.Slope );
				// A NaN slope leaves the current step unchanged.
				if( double.IsNaN( newSlope ) )
					return;

				// The intercept of 0 is a placeholder; AttachToProfile then positions the new line
				// against the first line and the profile.
				var newLineNormalized = new LinearFunction( newSlope, 0 );
				var newLine = this.ConvertNormalizedLineToChartUnit( newLineNormalized );
				LinearFunctionAdjuster.AttachToProfile( newLine, beforeLine, this.currentProfileResult );

				this.SecondLine.LinearFunction = newLine;
				this.BeginOperation( OperationStatus.OneCursorSecondLine );
				return;
			}

			// Two-point modes advance one step: OneCursorFirstLine goes to OneCursor2Point.
			this.BeginOperation( (OperationStatus)((int)this.operationStatus + 1) );
		}
		/// <summary>
		/// Plain Left or Right return straight to the first line; two-point modes go back one step.
		/// </summary>
		private void BackCommand_Execute( object sender, EventArgs e ) {
			if( this.commands.CursorModeCommand.SelectedValue == ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Left ||
				this.commands.CursorModeCommand.SelectedValue == ExtendValnoTecVsiCommandSet.ExtendVsiMethods.Right ) {
				this.BeginOperation( OperationStatus.OneCursorFirstLine );
				return;
			}

			// If the first of the two points is already set, Back clears the pick and stays in the
			// two-point step.
			if( this.operationStatus == OperationStatus.OneCursor2Point && this.point2Operation.FirstPointed == true ) {
				this.point2Operation.Reset();
				return;
			}

			this.BeginOperation( (OperationStatus)((int)this.operationStatus - 1) );
		}

		/// <summary>
		/// Rejects a zero origin width and invalid lines before building the result; any failure
		/// while building shows a message.
		/// </summary>
		private void MeasureCommand_Execute( object sender, EventArgs e ) {
			if( this.commands.OriginSizeCommand.Value == 0 ) {
				M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.InvalidVsiOriginSize );
				return;
			}
			if( this.IsMeasurableLine() == false )
				return;

			try {
				ExtendVsiAbrasionLoss result = null;
				try {
					result = new ExtendVsiAbrasionLoss( _profileResult: this.currentProfileResult,
			                                            _line1: this.NormalizeChartLine(this.line1ChartDrawer.LinearFunction),
			                                            _line2: this.NormalizeChartLine(this.line2ChartDrawer.LinearFunction),
			                                            _originWidth: this.commands.OriginSizeCommand.Value);
				}
				catch {
					M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.FailAbrasionLossMeasurement );
					return;
				}
				// Adding the result raises Results_Added, which creates its figure.
				this.document.Results.Add( result );

				// update control
				if( this.cursorMode == CursorMode.Both )
					this.NormalizeCursorsPosition();
				
				// save settings
				var settings = this.ownSettings;
				// Only the pairs used in the current mode are saved, so a one-sided measurement
				// keeps the other pair's stored status.
				if( (this.cursorMode & CursorMode.Left) != 0 )
					settings.Cursors1 = this.cursors1.Status;
				if( (this.cursorMode & CursorMode.Right) != 0 )
					settings.Cursors2 = this.cursors2.Status;
				settings.UseDefaultOrizinalSize = commands.UseDefaultOriginalSizeCommand.Checked;
				settings.OriginalSize = this.commands.OriginSizeCommand.Value;
				settings.OriginalSizeUnit = this.currentProfileResult.XYCalibration.Unit;
				// Unchecking hides the cursors once the finally block calls BeginOperation, which
				// runs after success or after the catch's return but not after the early returns
				// above the try.
				this.commands.DisplayCursorCommand.Checked = false;
			}
			finally { this.BeginOperation( this.cursorMode == ExtendValnoTecVsiTools.CursorMode.Both ? OperationStatus.CursorBoth : OperationStatus.OneCursorFirstLine ); }
		}

		/// <summary>
		/// Swaps both status and width-fixed status when cursors1 starts right of cursors2:
		/// cursors1 at 400/500 and cursors2 at 100/200 give 400 &gt; 100, so after the swap
		/// cursors1 holds 100/200. Equal offsets are left alone, and lines are not refitted here.
		/// </summary>
		private void NormalizeCursorsPosition() {
			var offset1 = Math.Min( this.cursors1.Cursor1Pos, this.cursors1.Cursor2Pos );
			var offset2 = Math.Min( this.cursors2.Cursor1Pos, this.cursors2.Cursor2Pos );
			if( offset1 > offset2 ) {
				var tempStatus1 = this.cursors1.Status;
				var tempWidthStatus1 = this.cursors1.WidthFixedStatus;
				this.cursors1.SetStatus( this.cursors2.Status, this.cursors2.WidthFixedStatus );
				this.cursors2.SetStatus( tempStatus1, tempWidthStatus1 );
			}
		}

		/// <summary>
		/// Both lines must exist, neither may be flat, and their slopes must have opposite signs:
		/// slopes 0.5 and -0.3 pass, 0.5 and 0.2 fail.
		/// </summary>
		private bool IsMeasurableLine() {
			var line1 = this.line1ChartDrawer.LinearFunction;
			var line2 = this.line2ChartDrawer.LinearFunction;
			if( line1 == null || line2 == null ) {
				M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.InvalidVsiSlopeAngle );
				return false;
			}
			if( line1.Slope == 0 || line2.Slope == 0 ) {
				M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.InvalidVsiSlopeAngle );
				return false;
			}
			if( Math.Sign(line1.Slope) == Math.Sign(line2.Slope) ) {
				M3DMessageBox.Show( MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource.InvalidVsiSlopeAngle );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Validates, reorders and refits both lines, then stores their slopes in the common unit
		/// in settings.
		/// </summary>
		private void AnglesCopyCommand_Execute( object sender, EventArgs e ) {
			if( this.IsMeasurableLine() == false )
				return;

			this.NormalizeCursorsPosition();
			this.UpdateCursorLine( this.cursors1, this.line1ChartDrawer );
			this.UpdateCursorLine( this.cursors2, this.line2ChartDrawer );
			this.chartOperator.Invalidate();

			var settings = this.ownSettings;
			settings.CopySlope1 = this.NormalizeChartLine( line1ChartDrawer.LinearFunction ).Slope;
			settings.CopySlope2 = this.NormalizeChartLine( line2ChartDrawer.LinearFunction ).Slope;
		}

		/// <summary>
		/// Unchecking only re-enables manual entry and keeps the current value; checking loads the
		/// default size converted to the profile's XY unit.
		/// </summary>
		private void UseDefaultOriginalSizeCommand_Execute( object sender, EventArgs e ) {
			this.commands.OriginSizeCommand.Enabled = !this.commands.UseDefaultOriginalSizeCommand.Checked;
			if( this.commands.UseDefaultOriginalSizeCommand.Checked == true ) {
				var settings = this.ownSettings;
				var origWidth = Calibration.Convert( settings.DefaultOriginalSize,
				                                     settings.DefaultOriginalSizeUnit,
				                                     this.currentProfileResult.XYCalibration.Unit );
				SafeSetOriginWidthCtrl( origWidth );
			}
		}
		#endregion

		#region Operation events
		/// <summary>
		/// After the second line is dragged it is fitted near the release X position; when there is
		/// no release position or nothing changed, it is attached relative to the first line
		/// instead.
		/// </summary>
		private void lineOperation_EndDrag( object sender, EventArgs e ) {
			var firstLine  = this.FirstLine;
			var secondLine = this.SecondLine;

			var isChanged = false;
			if( this.lineOperation.DrugedMousePos != null ) {
				var mousePos = this.profileChartControl.ChartControls.PositionToValueD( this.lineOperation.DrugedMousePos.Value );
				isChanged = LinearFunctionAdjuster.AdjustToProfile( secondLine.LinearFunction,
				                                                    mousePos.X,
				                                                    this.currentProfileResult );
			}
			if( isChanged == false ) {
				LinearFunctionAdjuster.AttachToProfile( secondLine.LinearFunction,
				                                        firstLine.LinearFunction,
				                                        this.currentProfileResult );
			}
		}

		/// <summary>
		/// Turns fixed-width pair dragging on or off for both pairs together.
		/// </summary>
		private void MovingPairsCommand_Execute( object sender, EventArgs e ) {
			this.cursors1.WidthFixed = this.commands.MovingPairsCommand.Checked;
			this.cursors2.WidthFixed = this.commands.MovingPairsCommand.Checked;
		}

		/// <summary>
		/// Refits the pair's line on every drag; nothing happens while there is no profile.
		/// </summary>
		private void cursors1_DragCursor( object sender, EventArgs e ) {
			if( this.CurrentProfileResult == null )
				return;

			this.UpdateCursorLine( this.cursors1, this.line1ChartDrawer );
			this.chartOperator.Invalidate();
		}
		private void cursors2_DragCursor( object sender, EventArgs e ) {
			if( this.CurrentProfileResult == null )
				return;

			this.UpdateCursorLine( this.cursors2, this.line2ChartDrawer );
			this.chartOperator.Invalidate();
		}

		/// <summary>
		/// Keeps the entered width's physical size across unit changes: a width of 1500 becomes 1.5
		/// when the new XY unit is a thousand times larger.
		/// </summary>
		private void ConvertOriginWidth( ProfileResult value ) {
			if( value == null )
				return;

			var resultOrigWidth = Calibration.Convert( this.commands.OriginSizeCommand.Value, this.originWidthCtrlUnit, value.XYCalibration.Unit );
			SafeSetOriginWidthCtrl( resultOrigWidth );
			this.commands.UnitDisplayControl.Text = value.XYCalibration.UnitString;
			this.originWidthCtrlUnit              = value.XYCalibration.Unit;
		}
		/// <summary>
		/// Only the upper bound is clamped here, matching the command's Maximum.
		/// </summary>
		private void SafeSetOriginWidthCtrl( double value ) {
			value = value > int.MaxValue ? int.MaxValue : value;
			this.commands.OriginSizeCommand.Value = value;
		}

		/// <summary>
		/// With equal XY and Z units the line is copied. Otherwise the points at x = 0 and x =
		/// Length are converted, x from the XY unit and y from the Z unit, into the unit from
		/// ExtendLine.GetUnit, and a line is built through them; the two points coincide when
		/// Length is 0.
		/// </summary>
		private LinearFunction NormalizeChartLine( LinearFunction line ) {
			if( this.currentProfileResult.XYCalibration.Unit == this.currentProfileResult.ZCalibration.Unit ) {
				return new LinearFunction( line.Slope, line.Intercept );
			} else {
				var snipUnit = ExtendLine.GetUnit( this.currentProfileResult.XYCalibration, this.currentProfileResult.ZCalibration );
				return new LinearFunction( new PointD( Calibration.Convert( 0, this.currentProfileResult.XYCalibration.Unit, snipUnit ),
													   Calibration.Convert( line.Calc( 0 ), this.currentProfileResult.ZCalibration.Unit, snipUnit ) ),
										   new PointD( Calibration.Convert( this.currentProfileResult.Length, this.currentProfileResult.XYCalibration.Unit, snipUnit ),
													   Calibration.Convert( line.Calc( this.currentProfileResult.Length ), this.currentProfileResult.ZCalibration.Unit, snipUnit ) ) );
			}
		}

		/// <summary>
		/// Inverse of NormalizeChartLine: any two points on the line serve, so Length is reused as
		/// an x in the common unit and both points are converted back to the XY and Z units.
		/// </summary>
		private LinearFunction ConvertNormalizedLineToChartUnit( LinearFunction line ) {
			if( this.currentProfileResult.XYCalibration.Unit == this.currentProfileResult.ZCalibration.Unit ) {
				return new LinearFunction( line.Slope, line.Intercept );
			} else {
				var snipUnit = ExtendLine.GetUnit( this.currentProfileResult.XYCalibration, this.currentProfileResult.ZCalibration );
				return new LinearFunction( new PointD( Calibration.Convert( 0, snipUnit, this.currentProfileResult.XYCalibration.Unit ),
													   Calibration.Convert( line.Calc( 0 ), snipUnit, this.currentProfileResult.ZCalibration.Unit ) ),
										   new PointD( Calibration.Convert( this.currentProfileResult.Length, snipUnit, this.currentProfileResult.XYCalibration.Unit ),
													   Calibration.Convert( line.Calc( this.currentProfileResult.Length ), snipUnit, this.currentProfileResult.ZCalibration.Unit ) ) );
			}
		}
		#endregion
		
		#region
		private void Results_Added( object sender, ResultCollectionEventArgs args ) {
			foreach( var result in args.Results )
				this.AddNewFigure( result );
		}
		/// <summary>
		/// Only ExtendVsiAbrasionLoss results get a figure; other result types are ignored.
		/// </summary>
		private void AddNewFigure( IMeasurementResult result ) {
			var res = result as ExtendVsiAbrasionLoss;
			if( res != null ) {
				var figure = ExtendVsiAbrasionLossMeasurementFigure.Create( res );
				this.figureManager.Add( figure );
			}
		}
		/// <summary>
		/// Removes figures for removed VSI results only.
		/// </summary>
		private void Results_Removed( object sender, ResultCollectionEventArgs args ) {
			foreach( var result in args.Results )
				if( result is ExtendVsiAbrasionLoss )
					this.figureManager.Remove( (ExtendVsiAbrasionLoss)result );
		}
		#endregion
	}
}
