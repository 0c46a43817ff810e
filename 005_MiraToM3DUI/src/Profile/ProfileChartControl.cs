/*
 * Hosts a profile chart with two vertical and two horizontal cursor lines and a follow cursor,
 * next to a collapsible panel of measurement tabs. The constructor builds the designer layout,
 * tags each extend tab page with its standard type and tooltip, and packs the chart parts and the
 * measurement widgets into two control sets that callers read through properties. It also scales
 * cursor fonts, line widths and the whole control by the UI scale. The control holds no
 * measurement logic: an owner must call BindCommands, which attaches each widget to a command
 * object, and the expand and collapse handlers only toggle which parts of the UI are visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.M3DUI.Profile.Angle;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Radius;
using MiraTo.M3DUI.Profile.StepHigh;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile
{
	public partial class ProfileChartControl : UserControl, IProfileChartControl
	{
		/// <summary>
		/// Built once in the constructor from the chart, its four colour lines and the follow
		/// cursor, and handed out unchanged by ChartControls.
		/// </summary>
		private readonly ChartControlSet chartControls;
		/// <summary>
		/// Groups the tab controls, the message labels and the two width colour swatches that the
		/// measurement code updates.
		/// </summary>
		private readonly ProfileMeasurementControlSet measurementContorls;
		/// <summary>
		/// Written only by btnExpand_Click and btnShort_Click, so it reports whichever of them ran
		/// last, and false before either has run.
		/// </summary>
		private bool expanding;			

		public ProfileChartControl()
		{
			// Must run first, because every control field used below is null until the designer
			// code creates it.
			InitializeComponent();
			//===========
			//tab tooltip
			tpgExtendLine.Type = ExtendProfileStandardType.Line;
			// The designer leaves Type null on every extend page, so each page gets its standard
			// type here.
			tpgExtendAngle.Type = ExtendProfileStandardType.Angle;
			tpgExtendCircle.Type = ExtendProfileStandardType.Circle;
			tpgExtendIntersection.Type = ExtendProfileStandardType.Intersection;
			tpgExtendPeak.Type = ExtendProfileStandardType.Peak;
			tpgExtendDistance.Type = ExtendProfileStandardType.Distance;
			// Tooltip texts come from resource classes rather than the designer resources, so they
			// are set in code after the controls exist.
			toolTip1.SetToolTip(btnReduce, CommonToolTip.btnReduce_Caption);
			toolTip1.SetToolTip(btnOptimize, ProfileChartToolTip.btnOptimize_Caption);
			toolTip1.SetToolTip(btnMagnify, CommonToolTip.btnMagnify_Caption);
			toolTip1.SetToolTip(chkOriginalRatio, ProfileChartToolTip.btnOriginalRatio_Caption);
			tpgExtendLine.ToolTipText = ExtendProfileToolTip.tpgExtendLine_Caption;
			tpgExtendAngle.ToolTipText = ExtendProfileToolTip.tpgExtendAngle_Caption;
			tpgExtendCircle.ToolTipText = ExtendProfileToolTip.tpgExtendCircle_Caption;
			tpgExtendIntersection.ToolTipText = ExtendProfileToolTip.tpgExtendIntersection_Caption;
			tpgExtendPeak.ToolTipText = ExtendProfileToolTip.tpgExtendPeak_Caption;
			tpgExtendDistance.ToolTipText = ExtendProfileToolTip.tpgExtendDistance_Caption;
            //===========

            chartControls = new ChartControlSet(chart, curVertical1, curVertical2, curHorizontal1, curHorizontal2,	followCursor);
			// Receives the measurement tab controls, the message labels and the width colour
			// labels, so that measurement code can reach them without touching the designer
			// fields.
			measurementContorls = new ProfileMeasurementControlSet(
				tabMeasure, tabProfile, tpgExtend, tpgAngle, tpgRadius,	tpgStepHigh, tpgWidth, txtMessage, lblStepHighMessage, lblComparisonMessage, lblWidth1Color, lblWidth2Color);

			// Runs after InitializeComponent and overrides the grey label colours it set, so axis
			// labels and the legend are drawn in black.
			chart.Axes.Left.Labels.Font.Color = System.Drawing.Color.Black;
			chart.Axes.Bottom.Labels.Font.Color = System.Drawing.Color.Black;
			chart.Legend.Font.Color = System.Drawing.Color.Black;
			chart.Legend.Font.Bold = true;

            // Cursor caption fonts and line widths are scaled only at runtime, not when the
            // control is open in the designer.
            if (!UIDesignMode.IsDesignMode)
            {
                //===========
                //ツール画面の拡大・縮小
                curVertical1.CaptionFont = M3DUIScale.AutoFontSize(curVertical1.CaptionFont);
                curVertical2.CaptionFont = M3DUIScale.AutoFontSize(curVertical2.CaptionFont);
                curHorizontal1.CaptionFont = M3DUIScale.AutoFontSize(curHorizontal1.CaptionFont);
                curHorizontal2.CaptionFont = M3DUIScale.AutoFontSize(curHorizontal2.CaptionFont);

                // Multiplies each colour line's width by the magnification; for example, a width
                // of 2 with a magnification of 1.5 becomes 3.
                Action<M3DUI.M3DChart.M3DChartColorLine> zoomSize = (cur) =>
                {
                    cur.Width *= M3DUIScale.Magnification;
                };

                zoomSize(curVertical1);
                zoomSize(curVertical2);
                zoomSize(curHorizontal1);
                zoomSize(curHorizontal2);

                // The follow cursor is an M3DChartCursor rather than an M3DChartColorLine, so it
                // cannot go through the lambda and is scaled on its own.
                followCursor.Width *= M3DUIScale.Magnification;
                //===========
            }

            //===========
            //画面サイズの拡大・縮小
            Font = M3DUIScale.AutoFontSize(Font);
			// Runs after the control font has been scaled, so the scaling pass sees the adjusted
			// font.
			M3DUIScale.AutoControlScale(this);
			// The context menu is attached to the chart but is not in any Controls collection, so
			// its font is scaled separately.
			cmnProfileChart.Font = M3DUIScale.AutoFontSize(cmnProfileChart.Font);

			// The minimum size is the scaled panel height plus 10 × (Scale − 1), truncated to an
			// integer; a Scale of 1 adds 0, a Scale of 1.25 adds 2, and a Scale below 1 shrinks
			// it.
			MinimumSize = new System.Drawing.Size(pnlControl.Width, pnlControl.Height + (int)(10f * (M3DUIScale.Scale - 1f)));

        }

		public ChartControlSet ChartControls
		{
			get { return chartControls; }
		}

		public ProfileMeasurementControlSet ProfileMeasurementControls
		{
			get { return measurementContorls; }
		}

		/// <summary>
		/// The setter stores nothing itself; it calls the click handlers with null arguments, which
		/// they ignore. Setting the same value twice just reapplies the same visibility.
		/// </summary>
		public bool Expanding
		{
			get
			{
				return expanding;
			}
			set
			{
				if (value)
					btnExpand_Click(null, null);
				else
					btnShort_Click(null, null);
			}
		}
		
		/// <summary>
		/// プロファイルチャートコンポーネントを返却する
		/// </summary>
		public Control AsControl
		{
			// Lets callers that only hold the IProfileChartControl interface place this control in
			// a layout.
			get { return this; }
		}

		/// <summary>
		/// Call after construction. Several commands get two controls here (MaxMinCommand,
		/// AutoFollowCommand and VCursorFixedWidthCommand), so the basic and comparison tabs share
		/// one state. The mode tab pages are paired with their indices by array position, and that
		/// order differs from the order of the tabs in tabMeasure.
		/// </summary>
		public void BindCommands(

			ProfileChartCommandSet _commands,
			ResultListCommandSet _resultListCommands,
			MiraTo.M3DUI.Edit.EditCommandSet _editCommands)
		{
			//Basic controls
			_commands.ApplyCorrectCommand.Add(chkApplyCorrect); //修正周波数フィルタ
			_commands.CorrectSlopeCommand.Add(btnCorrectSlope); //Slope補正
			_commands.MagnifyCommand.Add(btnMagnify); //拡大ボタン
			_commands.ReduceCommand.Add(btnReduce); //縮小ボタン
			_commands.OptimizeCommand.Add(btnOptimize); //最適化
			_commands.OriginalRatioCommand.Add(chkOriginalRatio); //original比率
			_commands.HorizontalMagnificationCommand.Add(cmbMagnificationHorizontal); //横倍率
			_commands.VerticalMagnificationCommand.Add(cmbMagnificationVertical); //縦倍率
			_commands.ShowMeasureFigureCommand.Add(chkShowMeasureFigure);
			_commands.ShowHistoryCommand.Add(chkShowHistory);
			//粗さ/うねり
			_commands.RoughnessMeasurementEnableCommand.Add(groupBox11);//表示(チェックON時有効)
			// The thirteen values pair by position with the thirteen resource items of cmbCutoff;
			// only the first is created with true.
			_commands.CutoffCommand.AddControl(cmbCutoff,	//カットオフ波長
				new ProfileRouchnessCutoffValue(true, 0.2),
				new ProfileRouchnessCutoffValue(false, 2.5),
				new ProfileRouchnessCutoffValue(false, 8.0),
				new ProfileRouchnessCutoffValue(false, 25),
				new ProfileRouchnessCutoffValue(false, 80),
				new ProfileRouchnessCutoffValue(false, 250),
				new ProfileRouchnessCutoffValue(false, 800),
				new ProfileRouchnessCutoffValue(false, 2500),
				new ProfileRouchnessCutoffValue(false, 8000),
				new ProfileRouchnessCutoffValue(false, 25000),
				new ProfileRouchnessCutoffValue(false, 80000),
				new ProfileRouchnessCutoffValue(false, 250000),
				new ProfileRouchnessCutoffValue(false, 800000));
			_commands.ShowRoughnessCurveCommand.Add(chkRoughnessCurve);		//表示1
			_commands.ShowWavinessCurveCommand.Add(chkWavinessCurve);		//表示2
			//カーソル
			_commands.HorizontalCursorCommands.MaxMinCommand.Add(chkCursorMinMax);
			_commands.HorizontalCursorCommands.AutoFollowCommand.Add(chkFollowCursor);
			_commands.VCursorFixedWidthCommand.Add(chkFixedCursor);
			//文書操作
			_commands.SaveProfileCsvCommand.Add(saveProfileCSVToolStripMenuItem);
			_editCommands.CopyChartCommand.Add(copyToolStripMenuItem);  //コピー設定
			_commands.SettingCommand.Add(btnSetting);
			//結果リスト
			_resultListCommands.AddCommand.Add(addToListToolStripMenuItem);
			_commands.SaveChartImageCommand.Add(saveChartImageToolStripMenuItem);

            #region 比較
            //比較制御コントロールを構成する

            //基準登録
            _commands.ProfileComparisonCommands.RegisterBasisCommand.Add(btnRegisterComparisonBasis);
			//拡大縮小比固定
			_commands.ProfileComparisonCommands.LockBasisCommand.Add(chkLockRegisterComparison);
			//基準位置調整
			_commands.ProfileComparisonCommands.AdjustBasisPosition.Add(chkAdjustBasisPosition);
			//基準位置調整
			_commands.ProfileComparisonCommands.ResetBasisPositionCommand.Add(btnResetBasisPosition);
			//表示区間設定
			_commands.ProfileComparisonCommands.SetBasisPositionCommand.Add(btnSetBasisPosition);
			//ピーク・バレーマスク
			_commands.HorizontalCursorCommands.MaxMinCommand.Add(chkComparisonCursorMinMax);
			// The five mode indices pair by position with the five resource items of
			// cmbHCursorMaxMinMode.
			_commands.HorizontalCursorCommands.MaxMinModeCommand.AddControl(cmbHCursorMaxMinMode,
				HorizontalCursorMaxMinModeIndex.BaseMaxMin,
				HorizontalCursorMaxMinModeIndex.SubjectMaxMin,
				HorizontalCursorMaxMinModeIndex.BothMaxMin,
				HorizontalCursorMaxMinModeIndex.Max,
				HorizontalCursorMaxMinModeIndex.Min);
			//オートフォロー（非連結モード）
			_commands.HorizontalCursorCommands.AutoFollowCommand.Add(chkComparisonFollowCursor);
			//対象プロファイル
			_commands.HorizontalCursorCommands.Cursor1FollowProfileCommand.AddControl(cmbAutoFllowAProfile,
				HorizontalCursorFollowLineIndex.Base,
				HorizontalCursorFollowLineIndex.Subject);
			// Defaults are set after AddControl, so the combo already exists: cursor A follows the
			// base profile at the left vertical cursor, and cursor B follows the base profile at
			// the right one.
			_commands.HorizontalCursorCommands.Cursor1FollowProfileCommand.SelectedValue = HorizontalCursorFollowLineIndex.Base;
			//対象Vカーソル位置
			_commands.HorizontalCursorCommands.Cursor1FollowVCursorCommand.AddControl(cmbAutoFllowACursor,
				HorizontalCursorFollowVCursorIndex.Left,
				HorizontalCursorFollowVCursorIndex.Right);
			_commands.HorizontalCursorCommands.Cursor1FollowVCursorCommand.SelectedValue = HorizontalCursorFollowVCursorIndex.Left;
			//非連結時のHカーソル（右）
			//対象プロファイル
			_commands.HorizontalCursorCommands.Cursor2FollowProfileCommand.AddControl(cmbAutoFllowBProfile,
				HorizontalCursorFollowLineIndex.Base,
				HorizontalCursorFollowLineIndex.Subject);
			_commands.HorizontalCursorCommands.Cursor2FollowProfileCommand.SelectedValue = HorizontalCursorFollowLineIndex.Base;
			//対象Vカーソル位置
			_commands.HorizontalCursorCommands.Cursor2FollowVCursorCommand.AddControl(cmbAutoFllowBCursor,
				HorizontalCursorFollowVCursorIndex.Left,
				HorizontalCursorFollowVCursorIndex.Right);
			_commands.HorizontalCursorCommands.Cursor2FollowVCursorCommand.SelectedValue = HorizontalCursorFollowVCursorIndex.Right;
			//autofollow
			_commands.HorizontalCursorCommands.AddAutoFollowModeEnableLinked(pnlHCursorAutoFllowMode);
			//Vカーソル固定
			_commands.VCursorFixedWidthCommand.Add(chkComparisonFixedCursor); 
            #endregion
			//モード切替
			_commands.ModeCommand.AddControl(
				new TabPage[] { tpgBasic, tpgAngle, tpgRadius, tpgStepHigh, tpgExtend, tpgWidth, tpgComparison },
				ProfileChartModeIndex.Basic,
				ProfileChartModeIndex.Angle,
				ProfileChartModeIndex.Radius,
				ProfileChartModeIndex.StepHigh,
				ProfileChartModeIndex.Extend,
				ProfileChartModeIndex.Width,
				ProfileChartModeIndex.Comparison);
			//角度点数
			_commands.AnglePointsCommand.AddControl(
				new RadioButton[] { radAnglePoints2, radAnglePoints3, radAnglePoints4 },
				ProfileAnglePointsIndex.Points2,
				ProfileAnglePointsIndex.Points3,
				ProfileAnglePointsIndex.Points4);
			//角度クリア
			_commands.ClearAnglePointsCommand.Add(btnClearAnglePoints);
			//Radius
				//点数
			_commands.RadiusPointsCommand.AddControl(
				new RadioButton[] { radRadiusPoints2, radRadiusPionts3 },
				ProfileRadiusPointsIndex.Points2,
				ProfileRadiusPointsIndex.Points3);
				//クリア
			_commands.ClearRadiusPointsCommand.Add(btnClearRadiusPoints);
            //記憶条件設定
            _commands.RadiusMemoryConditionCommand.Add(btnRadiusMemoryCondition);
            //記憶条件取消
            _commands.RadiusCancelMemoryConditionCommand.Add(btnRadiusCancelMemoryCondition);
            // Links the visibility of the memory-condition group to the command set, unlike the
            // two buttons above, which are bound to their own commands.
            _commands.AddRadiusMemoryConditionVisibleLinkedControl(grpRadiusMemoryCondition);

            //StepHigh
            //領域数
            _commands.StepHighAreasCommand.AddControl(
				new RadioButton[] { radStepHighArea2, radStepHighArea3 },
				ProfileStepHighAreasIndex.Areas2,
				ProfileStepHighAreasIndex.Areas3);
			//クリア
			_commands.ClearStepHighAreasCommand.Add(btnClearStepHighAreas);
			//Width
			_commands.Width1VisibleCommand.Add(chkWidth1Visible);
			_commands.Width2VisibleCommand.Add(chkWidth2Visible);

			//Extend
			//結果削除
			_resultListCommands.RemoveCommand.Add(btnDelete);
			//Extend control
			#region Extend

			ExtendProfileCommandSet command = _commands.ExtendCommands;

			//Profileツール設定
			command.ProfileToolCommand.SetControl(tabProfile);
			//取消し
			command.CancelDeleteCommand.Add(btnCancelDelete);
			//Line
			//Multi-Range
			command.LineMultiRangesCommand.Add(chkLineMultiRanges);
			//測定
			command.LineMeasureCommand.Add(btnLineMeasure);
			//クリア
			command.LineClearCommand.Add(btnLineClear);
			//Angle
			//クリア
			command.AngleClearCommand.Add(btnAngleClear);
			//Circle
			//クリア
			command.CircleClearCommand.Add(btnCircleClear);
			//測定
			command.CircleMeasureCommand.Add(btnCircleMeasure);
			//Multi-Range
			command.CircleMultiRangesCommand.Add(chkCircleMultiRanges);
			//円半径点数
			command.CirclePointsCommand.AddControl(
				new RadioButton[]{radCircleRadiusPoints2,radCircleRadiusPoints3},
				ExtendCirclePointsIndex.Points2,
				ExtendCirclePointsIndex.Points3
				);
			//円度
			command.CirculalityCommand.Add(chkCirculality);

			//Intersection
			//クリア
			command.IntersectionClearCommand.Add(btnIntersectionClear);
			//Peak
			//種類
			command.PeakTypeCommand.AddControl(
				new RadioButton[] { radPeakTop, radPeakBottom, radPeakOnePoint },
				ExtendProfilePeakTypeIndex.Top,
				ExtendProfilePeakTypeIndex.Bottom,
				ExtendProfilePeakTypeIndex.OnePoint);
			//クリア
			command.PeakClearCommand.Add(btnPeakClear);
			//Distance
			//水平距離
			command.DistanceHorizontalCommand.Add(chkDistanceHorizontal);
			//垂直距離
			command.DistanceVerticalCommand.Add(chkDistanceVertical);
			//単純距離
			command.DistanceSimpleCommand.Add(chkDistanceSimple);
			//クリア
			command.DistanceClearCommand.Add(btnDistanceClear);

			#endregion

		}

		/// <summary>
		/// Detaches the chart without disposing it; the field keeps the instance, so
		/// ShowChartControl can add it back.
		/// </summary>
		internal void HideChartControl()
		{
			if (pnlChart.Controls.Contains(chart))
			{
				pnlChart.Controls.Remove(chart);
			}
		}

		internal void ShowChartControl()
		{
			// The check keeps the chart from being added a second time when Show is called twice.
			if (!pnlChart.Controls.Contains(chart))
			{
				pnlChart.Controls.Add(chart);
				// Puts the chart on top of any other child in pnlChart.
				chart.BringToFront();
			}
		}

		#region 拡大/縮小イベント


		/// <summary>
		/// Shows the control panel and hides the expand button, which is only needed while the
		/// panel is collapsed.
		/// </summary>
		void btnExpand_Click(object sender, System.EventArgs e)
		{
			expanding = true;
			btnExpand.Visible = false;
			pnlControl.Visible = true;
		}

		void btnShort_Click(object sender, System.EventArgs e)
		{
			expanding = false;
			btnExpand.Visible = true;
			pnlControl.Visible = false;
			// Repaints the revealed expand button at once instead of waiting for the next paint
			// cycle.
			btnExpand.Refresh();
		}

		#endregion
    }
}
