/*
 * Keeps the two vertical and two horizontal cursor lines of a profile chart consistent with the
 * loaded profile result and with the horizontal-cursor command controls. Initialize restores the
 * saved modes from the shared ProfileState and subscribes to command, drag, key and focus events;
 * Uninitialize writes the modes back and detaches those handlers. Drags, arrow-key auto-repeat and
 * the position setters all end in AfterCursorMove, which reapplies the horizontal-cursor mode
 * through AutoMoveHCursors, raises CursorMoved, queues a chart refresh and stores vertical cursor
 * values in the state. Until a current result is set, the coordinate conversions return zero and
 * most handlers return early.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile
{
	/// <summary>
	/// Holds the chart lines and command set it is given, plus a WinForms timer and a stopwatch for
	/// key auto-repeat; Dispose releases the timer.
	/// </summary>
	public class ProfileChartCursorController : IDisposable
	{
		#region - Static Methods -

		/// <summary>
		/// Returns the averaged height an auto-following horizontal cursor should take. Profile-1
		/// modes index the main result's AveHeightList directly at the left or right vertical
		/// index, so those indices must be in range. Profile-2 modes convert the index to X, remove
		/// the comparison shift, convert back to a comparison index and clamp it. Profile-2 modes
		/// need a non-null ComparisonProfile.
		/// </summary>
		private static double GetAutoFollowHCursorValue(ProfileResult profileResult, HorizontalCursorAutoFollowMode mode, int vCursorL, int vCursorR)
		{
			switch (mode)
			{
				case HorizontalCursorAutoFollowMode.Profile1Left:
					{
						// 1系プロファイルの、左Vカーソルの高さを出力
						return profileResult.AveHeightList[vCursorL];
					}
				case HorizontalCursorAutoFollowMode.Profile1Right:
					{
						// 1系プロファイルの、右Vカーソルの高さを出力
						return profileResult.AveHeightList[vCursorR];
					}
				case HorizontalCursorAutoFollowMode.Profile2Left:
					{
						// 2系プロファイルの、左Vカーソルの高さを出力
						// 2系のシフト量を考慮して高さを取得する。
						double x = profileResult.IndexToX(vCursorL) - profileResult.ComparisonProfileShiftX;
						int i = profileResult.ComparisonProfile.XToIndex(x);
						// Limits i to the range 0 to HeightList.Length - 1, so a shifted position
						// past either end reads the first or last sample. For example, -3 becomes
						// 0.
						i = Math.Max(Math.Min(i, profileResult.ComparisonProfile.HeightList.Length - 1), 0); // 取得した値の丸め処理
						return profileResult.ComparisonProfile.AveHeightList[i];
					}
				case HorizontalCursorAutoFollowMode.Profile2Right:
					{
						// 2系プロファイルの、右Vカーソルの高さを出力
						// 2系のシフト量を考慮して高さを取得する。
						double x = profileResult.IndexToX(vCursorR) - profileResult.ComparisonProfileShiftX;
						int i = profileResult.ComparisonProfile.XToIndex(x);
						i = Math.Max(Math.Min(i, profileResult.ComparisonProfile.HeightList.Length - 1), 0); // 取得した値の丸め処理
						return profileResult.ComparisonProfile.AveHeightList[i];
					}
				default:
					{
						// Any other mode gives a height of 0.
						return 0;
					}
			}
		}

		#endregion - Static Methods -

		#region - Instance Fields -

		// プロファイル
		private ProfileResult currentResult;

		// プロファイル設定
		private readonly ProfileState state;

		// プロファイル表示
		private readonly M3DChartControl chart;

		// カーソル
		private readonly M3DChartColorLine vCursor1;
		private readonly M3DChartColorLine vCursor2;
		private readonly M3DChartColorLine hCursor1;
		private readonly M3DChartColorLine hCursor2;
		/// <summary>
		/// Aliases to whichever of vCursor1 and vCursor2 currently has the smaller or larger Value.
		/// They are set in the constructor and reassigned in vCursor_LineValueChanged. Keyboard
		/// moves, captions and auto-follow use these aliases, not the numbered lines.
		/// </summary>
		private M3DChartColorLine vCursorL;
		private M3DChartColorLine vCursorR;

		// アクション
		private HorizontalCursorCommandSet hCursorCommands;
		/// <summary>
		/// Its Checked state is the fixed-width flag itself; VCursorWidthFixed reads and writes it
		/// directly.
		/// </summary>
		private CheckedCommandComponent vCursorFixedWidthCommand;

		// カーソル位置メモリー
		private int memoryVCursor1;
		/// <summary>
		/// Hold sample indices and integer heights rather than chart coordinates.
		/// MemoryCursorPosition writes them and RestoreCursorPosition reads them.
		/// </summary>
		private int memoryVCursor2;
		private int memoryHCursor1;
		private int memoryHCursor2;

		// 登録中フラグ
		private bool isProfileLineChanging;

		/// <summary>
		/// Only used to refresh the chart after a cursor moves.
		/// </summary>
		private readonly ProfileChartOperator chartOperator;
		/// <summary>
		/// Drives auto-repeat while an arrow key is held. keyDown holds the pressed key event
		/// during repeat and is null otherwise; chart_KeyDown checks it to ignore repeated presses.
		/// </summary>
		private System.Windows.Forms.Timer keyDownTimer;
		private System.Windows.Forms.KeyEventArgs keyDown;
		/// <summary>
		/// Measures how long the key has been held; the elapsed time selects the step size in
		/// keyDownTimer_Tick.
		/// </summary>
		private Stopwatch keyDownElapsedTime;
		/// <summary>
		/// Backing value for CursorCaptionVisible. It is also read when the L/R aliases swap, so
		/// the captions follow the lines.
		/// </summary>
		private bool cursorCaptionVisible;
		#endregion

		#region - Constructors -

		/// <summary>
		/// Stores the shared collaborators, picks the initial left/right aliases by comparing the
		/// two vertical values, clears the captions and builds the repeat timer. No events are
		/// subscribed here; that happens in Initialize.
		/// </summary>
		public ProfileChartCursorController(M3DChartColorLine vCursor1, M3DChartColorLine vCursor2, M3DChartColorLine hCursor1, M3DChartColorLine hCursor2, M3DChartControl chart, HorizontalCursorCommandSet hCursorCommands, CheckedCommandComponent vCursorFixedWidthCommand, ProfileChartOperator chartOperator, ProfileState state)
		{
			this.vCursor1 = vCursor1;
			this.vCursor2 = vCursor2;
			this.hCursor1 = hCursor1;
			this.hCursor2 = hCursor2;
			this.chart = chart;
			this.hCursorCommands = hCursorCommands;
			this.vCursorFixedWidthCommand = vCursorFixedWidthCommand;
			this.chartOperator = chartOperator;
			this.state = state;

			// CursorL に左カーソル、CursorR に右カーソルを初期割り付け
			if (this.vCursor1.Value < this.vCursor2.Value)
			{
				this.vCursorL = this.vCursor1;
				this.vCursorR = this.vCursor2;
			}
			else
			{
				// Equal values also land here, so on a tie vCursor2 becomes the left alias.
				this.vCursorL = this.vCursor2;
				this.vCursorR = this.vCursor1;
			}

			this.cursorCaptionVisible = false;
			this.vCursorL.Caption = "";
			this.vCursorR.Caption = "";
			this.hCursor1.Caption = "";
			this.vCursor2.Caption = "";

			// The timer is not started here. chart_KeyDown runs the first tick directly, and each
			// tick restarts the timer in its finally block, giving one step every 50 ms while
			// keyDown is set.
			this.keyDownTimer = new System.Windows.Forms.Timer();
			this.keyDownTimer.Interval = 50;
			this.keyDownTimer.Tick += new EventHandler(this.keyDownTimer_Tick);
			this.keyDownElapsedTime = new Stopwatch();
		}

		#endregion - Constructors -

		#region - Instance Properties -

		// プロファイル
		public ProfileResult CurrentProfileResult
		{
			// Write-only and with no side effects. It must be set before the position properties,
			// key handling or AutoMoveHCursors can work on a profile.
			set { this.currentResult = value; }
		}

		// プロファイル設定
		public bool ProfileLineChanging
		{
			// While true, AfterCursorMove still moves and notifies but skips saving vertical
			// cursor values into the state.
			set { this.isProfileLineChanging = value; }
		}

		/// <summary>
		/// Write-only. It enables the whole command set and then recomputes which sub-controls may
		/// be used.
		/// </summary>
		public bool HCursorModeEnabled
		{
			set
			{
				this.hCursorCommands.Enabled = value;
				this.UpdateHCursorControls();
			}
		}

		/// <summary>
		/// The getter builds a mode description from the controls' current state. MaxMin takes
		/// priority over AutoFollow, and when neither is checked the mode is Free. The setter
		/// performs the reverse mapping and then moves the horizontal cursors.
		/// </summary>
		public HorizontalCursorModeInfo HCursorModeInfo
		{
			get
			{
				HorizontalCursorModeInfo modeInfo;

				// 表示モード
				if (this.hCursorCommands.MaxMinCommand.Checked)
				{
					// 最大 最小
					modeInfo = HorizontalCursorModeInfo.DefaultMaxMin;
					// Mode is set explicitly after copying the default so the returned value
					// always reports the checked mode.
					modeInfo.Mode = HorizontalCursorMode.MaxMin;
				}
				else if (this.hCursorCommands.AutoFollowCommand.Checked)
				{
					// 任意位置
					modeInfo = HorizontalCursorModeInfo.DefaultAutoFollow;
					modeInfo.Mode = HorizontalCursorMode.AutoFollow;
				}
				else
				{
					// 自由
					modeInfo = HorizontalCursorModeInfo.Free;
				}

				// 最大 最小カーソル
				HorizontalCursorMaxMinModeIndex index = this.hCursorCommands.MaxMinModeCommand.SelectedValue;
				// Maps the selector index onto the MaxMinMode stored in the mode info; for
				// example, the Max index becomes Profile1Profile2Height. An unmatched index keeps
				// the value from the default copied above.
				switch (index)
				{
					case HorizontalCursorMaxMinModeIndex.SubjectMaxMin:
						{
							modeInfo.MaxMinMode = HorizontalCursorMaxMinMode.ProfileHeight;
							break;
						}
					case HorizontalCursorMaxMinModeIndex.BaseMaxMin:
						{
							modeInfo.MaxMinMode = HorizontalCursorMaxMinMode.Profile1Height;
							break;
						}
					case HorizontalCursorMaxMinModeIndex.BothMaxMin:
						{
							modeInfo.MaxMinMode = HorizontalCursorMaxMinMode.Profile2Height;
							break;
						}
					case HorizontalCursorMaxMinModeIndex.Max:
						{
							modeInfo.MaxMinMode = HorizontalCursorMaxMinMode.Profile1Profile2Height;
							break;
						}
					case HorizontalCursorMaxMinModeIndex.Min:
						{
							modeInfo.MaxMinMode = HorizontalCursorMaxMinMode.Profile2Profile1Height;
							break;
						}
				}

				// 任意位置 カーソル1
				switch (this.hCursorCommands.Cursor1FollowProfileCommand.SelectedValue)
				{
					// The follow-line selector and the left/right selector combine into one of
					// four modes. For example, Base with Left gives Profile1Left, and Subject with
					// Right gives Profile2Right. An unmatched line index keeps the default.
					case HorizontalCursorFollowLineIndex.Base:
						{
							modeInfo.Cursor1AutoFollowMode = (this.hCursorCommands.Cursor1FollowVCursorCommand.SelectedValue == HorizontalCursorFollowVCursorIndex.Left ? HorizontalCursorAutoFollowMode.Profile1Left : HorizontalCursorAutoFollowMode.Profile1Right);
							break;
						}
					case HorizontalCursorFollowLineIndex.Subject:
						{
							modeInfo.Cursor1AutoFollowMode = (this.hCursorCommands.Cursor1FollowVCursorCommand.SelectedValue == HorizontalCursorFollowVCursorIndex.Left ? HorizontalCursorAutoFollowMode.Profile2Left : HorizontalCursorAutoFollowMode.Profile2Right);
							break;
						}
				}

				// 任意位置 カーソル2
				switch (this.hCursorCommands.Cursor2FollowProfileCommand.SelectedValue)
				{
					case HorizontalCursorFollowLineIndex.Base:
						{
							modeInfo.Cursor2AutoFollowMode = (this.hCursorCommands.Cursor2FollowVCursorCommand.SelectedValue == HorizontalCursorFollowVCursorIndex.Left ? HorizontalCursorAutoFollowMode.Profile1Left : HorizontalCursorAutoFollowMode.Profile1Right);
							break;
						}
					case HorizontalCursorFollowLineIndex.Subject:
						{
							modeInfo.Cursor2AutoFollowMode = (this.hCursorCommands.Cursor2FollowVCursorCommand.SelectedValue == HorizontalCursorFollowVCursorIndex.Left ? HorizontalCursorAutoFollowMode.Profile2Left : HorizontalCursorAutoFollowMode.Profile2Right);
							break;
						}
				}

				return modeInfo;
			}
			// Translates the mode info back into selector values. Unmatched inputs fall back to
			// SubjectMaxMin, Base/Left for cursor 1 and Base/Right for cursor 2.
			set
			{
				// 最大 最小カーソル
				HorizontalCursorMaxMinModeIndex maxMinModeIndex = HorizontalCursorMaxMinModeIndex.SubjectMaxMin;
				switch (value.MaxMinMode)
				{
					case HorizontalCursorMaxMinMode.ProfileHeight:
						{
							maxMinModeIndex = HorizontalCursorMaxMinModeIndex.SubjectMaxMin;
							break;
						}
					case HorizontalCursorMaxMinMode.Profile1Height:
						{
							maxMinModeIndex = HorizontalCursorMaxMinModeIndex.BaseMaxMin;
							break;
						}
					case HorizontalCursorMaxMinMode.Profile2Height:
						{
							maxMinModeIndex = HorizontalCursorMaxMinModeIndex.BothMaxMin;
							break;
						}
					case HorizontalCursorMaxMinMode.Profile1Profile2Height:
						{
							maxMinModeIndex = HorizontalCursorMaxMinModeIndex.Max;
							break;
						}
					case HorizontalCursorMaxMinMode.Profile2Profile1Height:
						{
							maxMinModeIndex = HorizontalCursorMaxMinModeIndex.Min;
							break;
						}
				}

				// 任意位置 カーソル1
				HorizontalCursorFollowLineIndex cursor1FollowLine = HorizontalCursorFollowLineIndex.Base;
				HorizontalCursorFollowVCursorIndex cursor1FollowVCursor = HorizontalCursorFollowVCursorIndex.Left;
				switch (value.Cursor1AutoFollowMode)
				{
					case HorizontalCursorAutoFollowMode.Profile1Left:
						{
							cursor1FollowLine = HorizontalCursorFollowLineIndex.Base;
							cursor1FollowVCursor = HorizontalCursorFollowVCursorIndex.Left;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile1Right:
						{
							cursor1FollowLine = HorizontalCursorFollowLineIndex.Base;
							cursor1FollowVCursor = HorizontalCursorFollowVCursorIndex.Right;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile2Left:
						{
							cursor1FollowLine = HorizontalCursorFollowLineIndex.Subject;
							cursor1FollowVCursor = HorizontalCursorFollowVCursorIndex.Left;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile2Right:
						{
							cursor1FollowLine = HorizontalCursorFollowLineIndex.Subject;
							cursor1FollowVCursor = HorizontalCursorFollowVCursorIndex.Right;
							break;
						}
				}

				// 任意位置 カーソル2
				HorizontalCursorFollowLineIndex cursor2FollowLine = HorizontalCursorFollowLineIndex.Base;
				HorizontalCursorFollowVCursorIndex cursor2FollowVCursor = HorizontalCursorFollowVCursorIndex.Right;
				switch (value.Cursor2AutoFollowMode)
				{
					case HorizontalCursorAutoFollowMode.Profile1Left:
						{
							cursor2FollowLine = HorizontalCursorFollowLineIndex.Base;
							cursor2FollowVCursor = HorizontalCursorFollowVCursorIndex.Left;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile1Right:
						{
							cursor2FollowLine = HorizontalCursorFollowLineIndex.Base;
							cursor2FollowVCursor = HorizontalCursorFollowVCursorIndex.Right;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile2Left:
						{
							cursor2FollowLine = HorizontalCursorFollowLineIndex.Subject;
							cursor2FollowVCursor = HorizontalCursorFollowVCursorIndex.Left;
							break;
						}
					case HorizontalCursorAutoFollowMode.Profile2Right:
						{
							cursor2FollowLine = HorizontalCursorFollowLineIndex.Subject;
							cursor2FollowVCursor = HorizontalCursorFollowVCursorIndex.Right;
							break;
						}
				}

				// イベント処理の一時削除
				this.hCursorCommands.MaxMinCommand.Execute -= this.HCursorMaxMinCommand_Execute;
				this.hCursorCommands.AutoFollowCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
				try
				{
					// 設定されているモードを適用
					this.hCursorCommands.MaxMinCommand.Checked = value.Mode == HorizontalCursorMode.MaxMin;
					this.hCursorCommands.MaxMinModeCommand.SelectedValue = maxMinModeIndex;
					// Only AutoFollow and Free change the AutoFollow checkbox; for MaxMin it keeps
					// its current state.
					switch (value.Mode)
					{
						case HorizontalCursorMode.AutoFollow:
							this.hCursorCommands.AutoFollowCommand.Checked = true;
							break;
						case HorizontalCursorMode.Free:
							this.hCursorCommands.AutoFollowCommand.Checked = false;
							break;
					}

					this.hCursorCommands.Cursor1FollowProfileCommand.SelectedValue = cursor1FollowLine;
					this.hCursorCommands.Cursor1FollowVCursorCommand.SelectedValue = cursor1FollowVCursor;
					this.hCursorCommands.Cursor2FollowProfileCommand.SelectedValue = cursor2FollowLine;
					this.hCursorCommands.Cursor2FollowVCursorCommand.SelectedValue = cursor2FollowVCursor;
				}
				finally
				{
					// イベント処理の復帰
					this.hCursorCommands.AutoFollowCommand.Execute += this.HCursorAutoFollowCommand_Execute;
					this.hCursorCommands.MaxMinCommand.Execute += this.HCursorMaxMinCommand_Execute;
				}

				// 表示するプロファイルの結果に適用したモードに合わせて水平カーソル移動
				this.AutoMoveHCursors(value);
			}
		}

		/// <summary>
		/// Reads and writes the fixed-width command's Checked state directly; state and the current
		/// result are updated in VCursorFixedWidthCommand_Execute.
		/// </summary>
		public bool VCursorWidthFixed
		{
			get
			{
				return this.vCursorFixedWidthCommand.Checked;
			}
			set
			{
				this.vCursorFixedWidthCommand.Checked = value;
			}
		}


		// アニメーション
		public int VCursor1Pos
		{
			// Reports the sample index of vCursor1 through the clamping XToIndex, or 0 when no
			// result is loaded.
			get
			{
				return this.XToIndex(this.vCursor1.Value);
			}
			// Compares the requested index with the result's unclamped index for the line. It only
			// moves the line and runs AfterCursorMove when they differ. Without a result the
			// comparison is against 0, and any other value sets the line to X 0.
			set
			{
				// 現在位置と異なっているか
				int memoryIndex = 0;
				if (this.currentResult != null)
				{
					memoryIndex = this.currentResult.XToIndex(this.vCursor1.Value);
				}
				if (value != memoryIndex)
				{
					// 指定位置にカーソルを移動
					this.vCursor1.Value = this.IndexToX(value);
					// カーソルが移動したとき
					this.AfterCursorMove(this.vCursor1);
				}
			}
		}
		/// <summary>
		/// Chart X value of whichever vertical line is currently on the left.
		/// </summary>
		public double VCursorLValue
		{
			get
			{
				return vCursorL.Value;
			}
		}
		/// <summary>
		/// Same logic as VCursor1Pos, applied to vCursor2.
		/// </summary>
		public int VCursor2Pos
		{
			get
			{
				return this.XToIndex(this.vCursor2.Value);
			}
			set
			{
				// 現在位置と異なっているか
				int memoryIndex = 0;
				if (this.currentResult != null)
				{
					memoryIndex = this.currentResult.XToIndex(this.vCursor2.Value);
				}
				if (value != memoryIndex)
				{
					// 指定位置にカーソルを移動
					this.vCursor2.Value = this.IndexToX(value);
					// カーソルが移動したとき
					this.AfterCursorMove(this.vCursor2);
				}
			}
		}
		public double VCursorRValue
		{
			get
			{
				return vCursorR.Value;
			}
		}
		/// <summary>
		/// Works in integer heights from YToHeight. The setter compares with the current height, so
		/// setting the same value causes no move and no notification.
		/// </summary>
		public int HCursor1Pos
		{
			get
			{
				return this.YToHeight(this.hCursor1.Value);
			}
			set
			{
				// 現在位置と異なっているか
				if (value != this.HCursor1Pos)
				{
					// 指定位置にカーソルを移動
					this.hCursor1.Value = this.HeightToY(value);
					// カーソルが移動したとき
					this.AfterCursorMove(this.hCursor1);
				}
			}
		}
		/// <summary>
		/// Same logic as HCursor1Pos, applied to hCursor2.
		/// </summary>
		public int HCursor2Pos
		{
			get
			{
				return this.YToHeight(this.hCursor2.Value);
			}
			set
			{
				// 現在位置と異なっているか
				if (value != this.HCursor2Pos)
				{
					// 指定位置にカーソルを移動
					this.hCursor2.Value = this.HeightToY(value);
					// カーソルが移動したとき
					this.AfterCursorMove(this.hCursor2);
				}
			}
		}

		/// <summary>
		/// Captions go on the L/R aliases, not the numbered lines. After a swap,
		/// vCursor_LineValueChanged applies them again from this flag.
		/// </summary>
		public bool CursorCaptionVisible
		{
			get
			{
				return this.cursorCaptionVisible;
			}
			set
			{
				this.cursorCaptionVisible = value;
				if (this.cursorCaptionVisible)
				{
					this.hCursor1.Caption = "A";
					this.hCursor2.Caption = "B";
					this.vCursorL.Caption = "L";
					this.vCursorR.Caption = "R";
				}
				else
				{
					this.hCursor1.Caption = "";
					this.hCursor2.Caption = "";
					this.vCursorL.Caption = "";
					this.vCursorR.Caption = "";
				}
				
			}
		}

		/// <summary>
		/// Upper bound for horizontal cursors during drags and key moves: the larger averaged
		/// maximum of the main and comparison profiles. currentResult must be non-null.
		/// </summary>
		private double MaxY
		{
			get
			{
				if (this.currentResult.ComparisonProfile == null)
				{
					return this.currentResult.MaxAverageHeight;
				}
				else
				{
					return Math.Max(this.currentResult.MaxAverageHeight, this.currentResult.ComparisonProfile.MaxAverageHeight);
				}
			}
		}

		/// <summary>
		/// Lower bound used the same way: the smaller averaged minimum of the two profiles.
		/// </summary>
		private double MinY
		{
			get
			{
				if (this.currentResult.ComparisonProfile == null)
				{
					return this.currentResult.MinAverageHeight;
				}
				else
				{
					return Math.Min(this.currentResult.MinAverageHeight, this.currentResult.ComparisonProfile.MinAverageHeight);
				}
			}
		}

		#endregion - Instance Properties -

		#region - Instance Methods -

		/// <summary>
		/// Applies the saved mode and fixed-width flag before subscribing, so restoring them does
		/// not reach this controller's handlers. Each call adds one more subscription of every
		/// handler, so it pairs with exactly one later Uninitialize.
		/// </summary>
		public void Initialize()
		{
			// 前回の操作を反映する
			this.hCursorCommands.MaxMinCommand.Checked = (this.state.ProfileHorizontalCursorMode == HorizontalCursorMode.MaxMin);
			this.hCursorCommands.AutoFollowCommand.Checked = (this.state.ProfileHorizontalCursorMode == HorizontalCursorMode.AutoFollow);
			this.VCursorWidthFixed = this.state.ProfileVerCursorFixedWidth;
			// 各種イベント登録
			this.hCursorCommands.MaxMinCommand.Execute += this.HCursorMaxMinCommand_Execute;
			// The MaxMin selector shares the MaxMin checkbox handler, and all four follow
			// selectors share the AutoFollow handler, so any change reapplies the whole mode.
			this.hCursorCommands.MaxMinModeCommand.Execute += this.HCursorMaxMinCommand_Execute;
			this.hCursorCommands.AutoFollowCommand.Execute += this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor1FollowProfileCommand.Execute += this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor1FollowVCursorCommand.Execute += this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor2FollowProfileCommand.Execute += this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor2FollowVCursorCommand.Execute += this.HCursorAutoFollowCommand_Execute;
			this.vCursorFixedWidthCommand.Execute += this.VCursorFixedWidthCommand_Execute;
			this.vCursor1.LineValueChanged += this.vCursor_LineValueChanged;
			this.vCursor2.LineValueChanged += this.vCursor_LineValueChanged;
			this.hCursor1.BeginDragLine += this.Cursor_BeginDragLine;
			this.hCursor2.BeginDragLine += this.Cursor_BeginDragLine;
			this.vCursor1.BeginDragLine += this.Cursor_BeginDragLine;
			this.vCursor2.BeginDragLine += this.Cursor_BeginDragLine;
			this.hCursor1.DragLine += this.HCursor_DragLine;
			this.hCursor2.DragLine += this.HCursor_DragLine;
			this.vCursor1.DragLine += this.VCursor_DragLine;
			this.vCursor2.DragLine += this.VCursor_DragLine;
			this.hCursor1.EndDragLine += this.Cursor_EndDragLine;
			this.hCursor2.EndDragLine += this.Cursor_EndDragLine;
			this.vCursor1.EndDragLine += this.Cursor_EndDragLine;
			this.vCursor2.EndDragLine += this.Cursor_EndDragLine;

			// Clears any remembered key so that the first KeyDown after initialization is not
			// ignored.
			this.keyDown = null;
			this.chart.KeyDown += this.chart_KeyDown;
			this.chart.KeyUp +=this.chart_KeyUp;
			this.chart.Leave += this.chart_Leave;
		}

		/// <summary>
		/// Records the horizontal mode with the same priority as the getter (MaxMin, then
		/// AutoFollow, then Free), then removes exactly the handlers that Initialize added.
		/// </summary>
		public void Uninitialize()
		{
			// 操作を記録する
			if (this.hCursorCommands.MaxMinCommand.Checked)
			{
				this.state.ProfileHorizontalCursorMode = HorizontalCursorMode.MaxMin;
			}
			else if (this.hCursorCommands.AutoFollowCommand.Checked)
			{
				this.state.ProfileHorizontalCursorMode = HorizontalCursorMode.AutoFollow;
			}
			else
			{
				this.state.ProfileHorizontalCursorMode = HorizontalCursorMode.Free;
			}
			this.state.ProfileVerCursorFixedWidth = this.VCursorWidthFixed;

			// 各種イベント削除
			this.hCursorCommands.MaxMinCommand.Execute -= this.HCursorMaxMinCommand_Execute;
			this.hCursorCommands.MaxMinModeCommand.Execute -= this.HCursorMaxMinCommand_Execute;
			this.hCursorCommands.AutoFollowCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor1FollowProfileCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor1FollowVCursorCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor2FollowProfileCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
			this.hCursorCommands.Cursor2FollowVCursorCommand.Execute -= this.HCursorAutoFollowCommand_Execute;
			this.vCursorFixedWidthCommand.Execute -= this.VCursorFixedWidthCommand_Execute;
			this.vCursor1.LineValueChanged -= this.vCursor_LineValueChanged;
			this.vCursor2.LineValueChanged -= this.vCursor_LineValueChanged;
			this.hCursor1.BeginDragLine -= this.Cursor_BeginDragLine;
			this.hCursor2.BeginDragLine -= this.Cursor_BeginDragLine;
			this.vCursor1.BeginDragLine -= this.Cursor_BeginDragLine;
			this.vCursor2.BeginDragLine -= this.Cursor_BeginDragLine;
			this.hCursor1.DragLine -= this.HCursor_DragLine;
			this.hCursor2.DragLine -= this.HCursor_DragLine;
			this.vCursor1.DragLine -= this.VCursor_DragLine;
			this.vCursor2.DragLine -= this.VCursor_DragLine;
			this.hCursor1.EndDragLine -= this.Cursor_EndDragLine;
			this.hCursor2.EndDragLine -= this.Cursor_EndDragLine;
			this.vCursor1.EndDragLine -= this.Cursor_EndDragLine;
			this.vCursor2.EndDragLine -= this.Cursor_EndDragLine;

			// Stops any auto-repeat in progress; keyDown itself is cleared on the next Initialize.
			this.keyDownTimer.Stop();
			this.chart.KeyDown -= this.chart_KeyDown;
			this.chart.KeyUp -= this.chart_KeyUp;
			this.chart.Leave -= this.chart_Leave;
		}

		// カーソルをロードしていない状態に初期化
		public void ResetCursors()
		{
			// Writes the raw chart values without going through AfterCursorMove, so no events fire
			// and no state is saved.
			this.vCursor1.Value = 0;
			this.vCursor2.Value = 0;
			this.hCursor1.Value = 0;
			this.hCursor2.Value = 0;
		}

		// カーソル位置をメモリに保存しておく
		public void MemoryCursorPosition()
		{
			// Stores indices and heights rather than chart coordinates, so a later restore is
			// converted with whatever result is current at that time.
			this.memoryVCursor1 = this.VCursor1Pos;
			this.memoryVCursor2 = this.VCursor2Pos;
			this.memoryHCursor1 = this.HCursor1Pos;
			this.memoryHCursor2 = this.HCursor2Pos;
		}

		// カーソル位置をメモリから復帰
		public void RestoreCursorPosition()
		{
			// Each setter only acts when the value differs and then runs AfterCursorMove. Vertical
			// cursors are restored first, and any horizontal cursor that then differs is set
			// afterwards.
			this.VCursor1Pos = this.memoryVCursor1;
			this.VCursor2Pos = this.memoryVCursor2;
			this.HCursor1Pos = this.memoryHCursor1;
			this.HCursor2Pos = this.memoryHCursor2;
		}

		// 前回表示していたプロファイルにプロファイルを置き換えたとき、カーソルの位置を可能な限り保存して復帰する。
		public void RestoreVerticalCursors(ProfileResult result, double srcCursor1, double srcCursor2, out int destCursor1, out int destCursor2)
		{
			// 移動前と移動後のカーソル値を返す
			destCursor1 = 0;
			destCursor2 = 0;
			double currentWidth;
			if (this.VCursorWidthFixed)
			{
				// Vカーソルの幅が固定の時
				currentWidth = this.ConvertFixedWidth(result.XYCalibration.Unit);
			}
			else
			{
				// Vカーソルの幅が可変の時
				currentWidth = Math.Abs(srcCursor1 - srcCursor2);
			}
			int max = result.AveHeightList.Length - 1;
			// When the width does not fit, the cursors span the whole result. For example, a width
			// of 12.0 on a result of length 10.0 puts the left cursor at 0 and the right one at
			// max.
			if (currentWidth > result.Length)
			{
				// 前回位置が新規の波形長を超えているとき
				if (srcCursor1 < srcCursor2)
				{
					// 左カーソルを0、右カーソルを最大に設定
					destCursor1 = 0;
					destCursor2 = max;
				}
				else
				{
					destCursor2 = 0;
					destCursor1 = max;
				}
			}
			else
			{
				// 前回カーソル位置と同じ位置、または新規波形長になるように移動した位置を保存しておく
				if (srcCursor1 < srcCursor2)
				{
					// The left cursor keeps its X and the right one is placed one width further
					// along, both converted to indices of the new result.
					destCursor1 = result.XToIndex(srcCursor1);
					destCursor2 = result.XToIndex(srcCursor1 + currentWidth);
				}
				else
				{
					destCursor2 = result.XToIndex(srcCursor2);
					destCursor1 = result.XToIndex(srcCursor2 + currentWidth);
				}

				// 幅を考慮して、位置が右外にでないようにする
				if (destCursor2 > destCursor1)
				{
					if (destCursor2 > max)
					{
						destCursor1 -= destCursor2 - max;
						destCursor2 = max;
					}
				}
				else
				{
					if (destCursor1 > max)
					{
						destCursor2 -= destCursor1 - max;
						destCursor1 = max;
					}
				}
			}
		}

		// プロファイル切替時に、レジストリに保存されたカーソル幅から操作している結果のプロファイルに合わせてカーソル幅を調整する。
		public double AdjustVerticalCursorsWidth(ProfileResult _result, double _currentWidth)
		{
			// 操作するプロファイルのサンプル幅に対応したIndex数に換算
			int cursorWidthIndex = _result.XToIndex(_currentWidth);
			// 操作するプロファイルの最大Index数
			int maxIndex = Math.Max(_result.ProfileLine.Location.Width, _result.ProfileLine.Location.Height);

			// カーソル幅分右側にずらした位置が最大Indexを超える場合、ずらした量だけ左に移動。
			// さらに、その位置でも移動できない（カーソル幅が最大Indexを超える場合）場合、幅の設定からカーソルの位置に合わせて幅を小さくした時のカーソル幅を返す。
			if (_result.ProfileLine.VerticalCursor1 < _result.ProfileLine.VerticalCursor2)
			{
				_result.ProfileLine.VerticalCursor2 = _result.ProfileLine.VerticalCursor1 + cursorWidthIndex;
				if (_result.ProfileLine.VerticalCursor2 > maxIndex)
				{
					// 右にずらすことができない場合
					_result.ProfileLine.VerticalCursor2 = maxIndex;
					if (maxIndex - cursorWidthIndex >= 0)
					{
						// 左にずらしたときにInde=0に達しない場合
						_result.ProfileLine.VerticalCursor1 = maxIndex - cursorWidthIndex;
					}
					else
					{
						// 左にずらしたときにInde=0に達したとき、カーソルの位置に合わせて幅を調整する。
						_result.ProfileLine.VerticalCursor1 = 0;
						// When even index 0 cannot hold the width, the left cursor goes to 0 and
						// the returned width is taken from the result's Width instead of the
						// input.
						_currentWidth = _result.Width.Value;
					}
				}
			}
			else
			{
				// Mirror of the branch above for the case where VerticalCursor2 is on the left or
				// the two indices are equal.
				_result.ProfileLine.VerticalCursor1 = _result.ProfileLine.VerticalCursor2 + cursorWidthIndex;
				if (_result.ProfileLine.VerticalCursor1 > maxIndex)
				{
					// 右にずらすことができない場合
					_result.ProfileLine.VerticalCursor1 = maxIndex;
					if (maxIndex - cursorWidthIndex >= 0)
					{
						// 左にずらしたときにInde=0に達しない場合
						_result.ProfileLine.VerticalCursor2 = maxIndex - cursorWidthIndex;
					}
					else
					{
						// 左にずらしたときにInde=0に達したとき、カーソルの位置に合わせて幅を調整する。
						_result.ProfileLine.VerticalCursor2 = 0;
						_currentWidth = _result.Width.Value;
					}
				}
			}
			return _currentWidth;
		}

		// 操作プロファイルが切り替わった時に、カーソルを保存されているカーソル位置に移動する
		public void MoveCursorToResult(ProfileResult profileResult)
		{
			// プロファイルを置き換え
			ProfileLine profileLine = profileResult.ProfileLine;

			// 垂直カーソルはすでに調整済みの値がある
			this.VCursor1Pos = profileLine.VerticalCursor1;
			this.VCursor2Pos = profileLine.VerticalCursor2;

			// 水平カーソルを直線ではない状態から、直線の状態に遷移するとき（波形の推移に合わせて推移する場合）
			HorizontalCursorModeInfo mode = profileLine.HorizontalCursorModeInfo;
			// Free mode restores the stored heights unchanged.
			if (mode.Mode == HorizontalCursorMode.Free)
			{
				// 入力値を使う
				this.HCursor1Pos = profileLine.HorizontalCursor1;
				this.HCursor2Pos = profileLine.HorizontalCursor2;
			}
			// 任意位置の場合で垂直カーソルが現在表示している波形が含むIndex数を超えていた場合
			else if (mode.Mode == HorizontalCursorMode.AutoFollow && (profileLine.VerticalCursor1 >= profileResult.AveHeightList.Length || profileLine.VerticalCursor2 >= profileResult.AveHeightList.Length))
			{
				// 入力値を使う
				this.HCursor1Pos = profileLine.HorizontalCursor1;
				this.HCursor2Pos = profileLine.HorizontalCursor2;
			}
			else
			{
				// プロファイルから参照
				if (profileResult.ComparisonProfile == null)
				{
					// 2系プロファイルがない時
					if (mode.Mode == HorizontalCursorMode.MaxMin)
					{
						// 自波形から最大／最小を求める
						double maxHeight, minHeight;
						// The lower cursor gets the minimum and the upper the maximum. Both go
						// through profileResult.YToHeight, while the setters convert back through
						// currentResult's HeightToY.
						profileResult.GetAverageHeightRange(out minHeight, out maxHeight);
						// 出力
						this.HCursor1Pos = profileResult.YToHeight(minHeight);
						this.HCursor2Pos = profileResult.YToHeight(maxHeight);
					}
					else if (mode.Mode == HorizontalCursorMode.AutoFollow)
					{
						// 対象のVカーソルから高さを求める
						int vCursorL = profileLine.VerticalCursor1;
						int vCursorR = profileLine.VerticalCursor2;
						// Without a comparison profile, HCursor1 follows VerticalCursor1 and
						// HCursor2 follows VerticalCursor2, whichever of the two is further left.
						double height1 = profileResult.AveHeightList[vCursorL];
						double height2 = profileResult.AveHeightList[vCursorR];
						// 出力
						this.HCursor1Pos = profileResult.YToHeight(height1);
						this.HCursor2Pos = profileResult.YToHeight(height2);
					}
				}
				else
				{
					// 2系プロファイルがあるとき
					if (mode.Mode == HorizontalCursorMode.MaxMin)
					{
						// 指定値から最大／最小を求める
						double minHeight = 0;
						double maxHeight = 0;
						// Selects the height pair from the mode. Profile1Profile2Height puts
						// HCursor1 at the main maximum and HCursor2 at the comparison maximum.
						// Profile2Profile1Height does the same with the minimums. An unmatched
						// mode leaves both at 0.
						switch (mode.MaxMinMode)
						{
							case HorizontalCursorMaxMinMode.ProfileHeight:
								{
									// 自波形から最大／最小を求める
									profileResult.GetAverageHeightRange(out minHeight, out maxHeight);
									break;
								}
							case HorizontalCursorMaxMinMode.Profile1Height:
								{
									// 1系プロファイルから最大／最小を求める
									profileResult.ComparisonProfile.GetAverageHeightRange(out minHeight, out maxHeight);
									break;
								}
							case HorizontalCursorMaxMinMode.Profile2Height:
								{
									// 自波形と比較プロファイルの両方から最大／最小を求める
									double minHeight1, maxHeight1;
									profileResult.GetAverageHeightRange(out minHeight1, out maxHeight1);
									double minHeight2, maxHeight2;
									profileResult.ComparisonProfile.GetAverageHeightRange(out minHeight2, out maxHeight2);
									minHeight = Math.Min(minHeight1, minHeight2);
									maxHeight = Math.Max(maxHeight1, maxHeight2);
									break;
								}
							case HorizontalCursorMaxMinMode.Profile1Profile2Height:
								{
									// 1-2系プロファイルから最大／最小を求める
									minHeight = profileResult.MaxAverageHeight;
									maxHeight = profileResult.ComparisonProfile.MaxAverageHeight;
									break;
								}
							case HorizontalCursorMaxMinMode.Profile2Profile1Height:
								{
									// 2-1系プロファイルから最大／最小を求める
									minHeight = profileResult.MinAverageHeight;
									maxHeight = profileResult.ComparisonProfile.MinAverageHeight;
									break;
								}
						}
						// 出力
						this.HCursor1Pos = profileResult.YToHeight(minHeight);
						this.HCursor2Pos = profileResult.YToHeight(maxHeight);
					}
					else if (mode.Mode == HorizontalCursorMode.AutoFollow)
					{
						int vCursorL;
						int vCursorR;
						// Orders the stored indices so that ties treat VerticalCursor1 as left,
						// matching the Left/Right meaning of the follow modes.
						if (profileResult.ProfileLine.VerticalCursor1 <= profileResult.ProfileLine.VerticalCursor2)
						{
							vCursorL = profileResult.ProfileLine.VerticalCursor1;
							vCursorR = profileResult.ProfileLine.VerticalCursor2;
						}
						else
						{
							vCursorL = profileResult.ProfileLine.VerticalCursor2;
							vCursorR = profileResult.ProfileLine.VerticalCursor1;
						}
						double height1 = GetAutoFollowHCursorValue(profileResult, mode.Cursor1AutoFollowMode, vCursorL, vCursorR);
						double height2 = GetAutoFollowHCursorValue(profileResult, mode.Cursor2AutoFollowMode, vCursorL, vCursorR);
						// 出力
						this.HCursor1Pos = profileResult.YToHeight(height1);
						this.HCursor2Pos = profileResult.YToHeight(height2);
					}
				}
			}
		}

		/// <summary>
		/// The MaxMin selector is usable only with a comparison profile and MaxMin checked. The
		/// AutoFollow checkbox is disabled while MaxMin is checked. The follow selectors need a
		/// comparison profile and AutoFollow checked.
		/// </summary>
		public void UpdateHCursorControls()
		{
			this.hCursorCommands.MaxMinModeEnabled = ((this.currentResult != null && this.currentResult.ComparisonProfile != null) && this.hCursorCommands.MaxMinCommand.Checked);
			this.hCursorCommands.AutoFollowEnabled = !this.hCursorCommands.MaxMinCommand.Checked;
			this.hCursorCommands.AutoFollowModeEnabled = (this.currentResult != null && this.currentResult.ComparisonProfile != null && this.hCursorCommands.AutoFollowCommand.Checked);
		}

		#endregion - Instance Methods -

		#region - Event Handlers -

		/// <summary>
		/// Does nothing while MaxMin is checked. Otherwise it reapplies the mode read from the
		/// controls and raises CursorFixed.
		/// </summary>
		private void HCursorAutoFollowCommand_Execute(object sender, EventArgs e)
		{
			if(this.hCursorCommands.MaxMinCommand.Checked)
			{
				// 最大 最小が選択されている場合は、そちらが優先される。
				return;
			}
			this.HCursorModeEnabled = true;
			this.AutoMoveHCursors(this.HCursorModeInfo);
			// The mode comes from the controls here, whereas AfterCursorMove uses the mode stored
			// on the current result's profile line.
			if (this.CursorFixed != null)
			{
				this.CursorFixed(this, EventArgs.Empty);
			}
		}

		private void HCursorMaxMinCommand_Execute(object sender, EventArgs e)
		{
			// Reapplies the mode read from the controls whenever the MaxMin checkbox or its
			// selector changes, then raises CursorFixed.
			this.HCursorModeEnabled = true;
			this.AutoMoveHCursors(this.HCursorModeInfo);
			if (this.CursorFixed != null)
			{
				this.CursorFixed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// When fixed width is switched on with a result loaded, the current width and unit are
		/// copied into both the state and the result. When it is switched off, NaN is stored as the
		/// marker for "no fixed width", which ConvertFixedWidth and VCursorMoved test; the unit is
		/// left unchanged.
		/// </summary>
		private void VCursorFixedWidthCommand_Execute(object sender, EventArgs e)
		{
			// 操作状況を保存しておく
			this.state.ProfileVerCursorFixedWidth = this.vCursorFixedWidthCommand.Checked;
			if (this.vCursorFixedWidthCommand.Checked)
			{
				// fixed_widthが設定された
				if (this.currentResult != null)
				{
					this.state.ProfileFixedWidth = this.currentResult.Width.Value;
					this.state.ProfileFixedWidthUnit = this.currentResult.XYCalibration.Unit;
					this.currentResult.FixedWidth = this.state.ProfileFixedWidth;
					this.currentResult.FixedWidthUnit = this.state.ProfileFixedWidthUnit;
				}
			}
			else
			{
				// fixed_widthがリセットされた
				this.state.ProfileFixedWidth = Double.NaN;
				if (this.currentResult != null)
				{
					this.currentResult.FixedWidth = this.state.ProfileFixedWidth;
					this.currentResult.FixedWidthUnit = this.state.ProfileFixedWidthUnit;
				}
			}
		}


		/// <summary>
		/// Reassigns the L/R aliases when the vertical lines cross, and returns early if they
		/// already match. For example, if vCursor1 moves from 10 past vCursor2 at 40 to 50,
		/// vCursor2 becomes left and the L and R captions swap lines.
		/// </summary>
		private void vCursor_LineValueChanged(object sender, double beforeValue, double afterValue)
		{
			if (this.vCursor1.Value < this.vCursor2.Value)
			{
				// CursorL･･･左カーソル、CursorR･･･右カーソル
				if (this.vCursorL == this.vCursor1)
				{
					// 値が同じとき割り付けなおしを省略する
					return;
				}
				this.vCursorL = this.vCursor1;
				this.vCursorR = this.vCursor2;
			}
			else
			{
				if (this.vCursorL == this.vCursor2)
				{
					// 値が同じとき割り付けなおしを省略する
					return;
				}
				// CursorL･･･左カーソル、CursorR･･･右カーソル
				this.vCursorL = this.vCursor2;
				this.vCursorR = this.vCursor1;
			}
			this.vCursorL.Caption = this.cursorCaptionVisible ? "L" : "";
			this.vCursorR.Caption = this.cursorCaptionVisible ? "R" : "";
		}

		/// <summary>
		/// Starts auto-repeat for an arrow key. Left/Right move the left alias (the right alias
		/// with Shift), and Up/Down move hCursor1 (hCursor2 with Shift). A second KeyDown while a
		/// key is held is ignored, so the first key pressed keeps control.
		/// </summary>
		private void chart_KeyDown(object sender, KeyEventArgs e)
		{
			if (this.currentResult == null)
			{
				// プロファイルロードしていないとき
				return;
			}
			if(this.keyDown != null)
			{
				// キーボード長押し中の場合
				return;
			}
			// Any modifier other than Shift ends handling. For example, Control+Left leaves
			// Control after masking and returns, while Shift+Left leaves nothing and continues.
			if ((e.Modifiers & ~Keys.Shift) > 0)
			{
				// Shift以外の修飾キーが押されている場合
				return;
			}
			// 操作しているカーソルターゲットの特定
			M3DChartColorLine targetLine = null;
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					targetLine = (e.Shift ? this.vCursorR : this.vCursorL);
					break;
				case Keys.Up:
				case Keys.Down:
					targetLine = (e.Shift ? this.hCursor2 : this.hCursor1);
					break;
			}
			if (targetLine == null)
			{
				// ターゲットが特定できない場合
				return;
			}
			// Only lines that can be dragged and are active respond. The stopwatch restarts so
			// acceleration counts from this press, and the first step runs immediately instead of
			// after 50 ms.
			if (targetLine.AllowDrag && targetLine.Active)
			{
				// 操作しているラインのマウス操作が可能であり、このラインが有効（生ラインセットが許可され、かつ、生が選択されている場合。）であるとき
				this.keyDown = e;
				this.keyDownElapsedTime.Reset();
				this.keyDownElapsedTime.Start();
				this.keyDownTimer_Tick(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Only releasing the held key ends repeat. Releasing Shift alone does not, and the target
		/// stays fixed because the tick reads Shift from the stored event.
		/// </summary>
		private void chart_KeyUp(object sender, KeyEventArgs e)
		{
			// キーボード長押し中であり
			if (this.keyDown == null)
			{
				// キーボード長押し中ではない場合
				return;
			}
			if (this.keyDown.KeyCode != e.KeyCode)
			{
				// 離したキーと長押し中のキーが異なる場合
				return;
			}
			// 長押しを解除する
			this.keyDownTimer.Stop();
			this.keyDownElapsedTime.Stop();
			this.keyDown = null;
		}

		/// <summary>
		/// Ends repeat when the chart loses focus, since the matching KeyUp would then go to
		/// another control.
		/// </summary>
		private void chart_Leave(object sender, EventArgs e)
		{
			// 長押しを解除する
			this.keyDownTimer.Stop();
			this.keyDownElapsedTime.Stop();
			this.keyDown = null;
		}

		/// <summary>
		/// Performs one step of the held key. The timer is stopped during the step and restarted in
		/// finally, so steps never overlap and the repeat continues even if a step throws.
		/// </summary>
		private void keyDownTimer_Tick(object sender, EventArgs e)
		{
			// プロファイルロードしていないときは処理を抜ける
			if (this.currentResult == null)
			{
				return;
			}
			this.keyDownTimer.Stop();
			if (this.keyDown == null)
			{
				return;
			}
			// 現在押下から経過した時間
			long elapsed = this.keyDownElapsedTime.ElapsedMilliseconds;
			try
			{
				// カーソルの移動
				if (this.keyDown.KeyCode == Keys.Left || this.keyDown.KeyCode == Keys.Right)
				{
					// 左右キー操作
					// カーソルの特定
					M3DChartColorLine targetLine;
					double minX, maxX;
					if (!this.keyDown.Shift)
					{
						// 左カーソル
						targetLine = this.vCursorL;
						// 移動最小値、移動最大値
						minX = 0;
						maxX = this.vCursorR.Value;
					}
					else
					{
						// 右カーソル
						targetLine = this.vCursorR;
						// 移動最小値、移動最大値
						minX = this.vCursorL.Value;
						maxX = this.currentResult.Length;
					}
					// Works in sample indices so that each step moves whole samples.
					int currentPorc = this.XToIndex(targetLine.Value);
					// 移動量
					int move = 1;
					// The step grows with hold time: 1 sample below 500 ms, 10 up to 999 ms, 100
					// up to 1999 ms, then 500. For example, holding Right for 1200 ms moves 100
					// samples per 50 ms tick.
					if (elapsed >= 2000)
					{
						move = 500;
					}
					else if (elapsed >= 1000)
					{
						move = 100;
					}
					else if (elapsed >= 500)
					{
						move = 10;
					}
					// 左右に移動
					if (this.keyDown.KeyCode == Keys.Left)
					{
						currentPorc -= move;
					}
					else
					{
						currentPorc += move;
					}
					// The bounds are applied in X after conversion. For example, index 5 minus 10
					// gives -5, whose X is then raised to minX.
					double currentX = Math.Min(Math.Max(this.IndexToX(currentPorc), minX), maxX);
					// カーソルに反映
					targetLine.Value = currentX;
					// Vカーソルが移動したとき
					this.VCursorMoved(targetLine);
				}
				else if (this.keyDown.KeyCode == Keys.Up || this.keyDown.KeyCode == Keys.Down)
				{
					// 上下キー操作
					// カーソルの特定
					M3DChartColorLine targetLine = (this.keyDown.Shift ? this.hCursor2 : this.hCursor1);
					// 移動最小値、移動最大値
					double minY = this.MinY;
					double maxY = this.MaxY;
					// 移動
					int currentPorc = this.YToHeight(targetLine.Value);
					// 移動量
					int move = 1;
					// Height steps follow the same timing: 1, then 100, 1000 and 5000.
					if (elapsed >= 2000)
					{
						move = 5000;
					}
					else if (elapsed >= 1000)
					{
						move = 1000;
					}
					else if (elapsed >= 500)
					{
						move = 100;
					}
					// 上下に移動
					if (this.keyDown.KeyCode == Keys.Down)
					{
						currentPorc -= move;
					}
					else
					{
						currentPorc += move;
					}
					// The result is kept between the lower and upper bounds of both profiles.
					double currentY = Math.Min(Math.Max(this.HeightToY(currentPorc), minY), maxY);
					// カーソルに反映
					targetLine.Value = currentY;
					// 水平カーソルが移動したとき
					this.AfterCursorMove(targetLine);
				}
			}
			finally
			{
				this.keyDownTimer.Start();
			}
		}

		/// <summary>
		/// Runs on each drag event. It clamps the dragged line between MinY and MaxY, then
		/// notifies. The sender must be an M3DChartColorLine.
		/// </summary>
		private void HCursor_DragLine(object sender, EventArgs e)
		{
			// プロファイルロードしていない場合は、処理を抜ける
			if (this.currentResult == null)
			{
				return;
			}

			// Hカーソルの移動制限
			M3DChartColorLine hLine = (M3DChartColorLine)sender;
			if (hLine.Value < this.MinY)
			{
				// Hカーソルの下限を制限
				hLine.Value = this.MinY;
			}
			else if (hLine.Value > this.MaxY)
			{
				// Hカーソルの上限を制限
				hLine.Value = this.MaxY;
			}

			// Hカーソルが移動したとき
			this.AfterCursorMove(hLine);
		}

		/// <summary>
		/// Clamps the dragged vertical line between 0 and the result's Length, then applies
		/// fixed-width coupling.
		/// </summary>
		private void VCursor_DragLine(object sender, EventArgs e)
		{
			// プロファイルロードしていない場合は、処理を抜ける
			if (this.currentResult == null)
			{
				return;
			}

			// Vカーソルの移動制限
			M3DChartColorLine vLine = (M3DChartColorLine)sender;
			if (vLine.Value < 0)
			{
				// Vカーソルの左限を制限
				vLine.Value = 0;
			}
			else if (vLine.Value > this.currentResult.Length)
			{
				// Vカーソルの右限を制限
				vLine.Value = this.currentResult.Length;
			}

			// Vカーソルが移動したとき
			this.VCursorMoved(vLine);
		}

		/// <summary>
		/// In fixed-width mode with a stored width and a loaded result, moving one vertical cursor
		/// drags the other along. srcIndex2 is the moved cursor's index, index2 its index stored on
		/// the profile line, and index1 the partner's index. The partner is placed width samples
		/// from the moved cursor, on the side where it lay relative to the stored position.
		/// </summary>
		private void VCursorMoved(M3DChartColorLine cursor)
		{
			// 左右カーソルの最小間隔を制限する
			if (this.VCursorWidthFixed && !double.IsNaN(this.state.ProfileFixedWidth) && this.currentResult != null)
			{
				// カーソルが固定幅の時
				M3DChartColorLine cursor2;
				int index1;
				int index2;
				int srcIndex2;
				if (cursor == this.vCursor1)
				{
					cursor2 = this.vCursor2;
					index1 = this.VCursor2Pos;
					srcIndex2 = this.VCursor1Pos;
					index2 = this.currentResult.ProfileLine.VerticalCursor1;
				}
				else
				{
					cursor2 = this.vCursor1;
					index1 = this.VCursor1Pos;
					srcIndex2 = this.VCursor2Pos;
					index2 = this.currentResult.ProfileLine.VerticalCursor2;
				}

				// 移動幅の修正
				if (srcIndex2 != index2)
				{
					// 固定リサイズ時
					int width = this.currentResult.XToIndex(this.ConvertFixedWidth(this.currentResult.XYCalibration.Unit));
					// 外部に移動しないように移動量を制限
					int proc2 = srcIndex2 + width * Math.Sign(index1 - index2);
					// If the partner would reach index 0 or below, the pair is pinned to the
					// start: the partner at 0 and the moved cursor at width. For example, a width
					// of 30 with proc2 -10 puts the moved cursor at 30.
					if (proc2 <= 0)
					{
						// X1の移動量を制限
						cursor.Value = this.currentResult.IndexToX(width);
						cursor2.Value = this.currentResult.IndexToX(0);
					}
					else if (this.currentResult.AveHeightList.Length - 1 <= proc2)
					{
						// X1の移動量を制限
						int lastIndex = this.currentResult.AveHeightList.Length - 1;
						cursor.Value = this.currentResult.IndexToX(lastIndex - width);
						cursor2.Value = this.currentResult.IndexToX(lastIndex);

					}
					else
					{
						cursor2.Value = this.currentResult.IndexToX(proc2);
					}
				}

			}
			// カーソルが移動したとき
			this.AfterCursorMove(cursor);
		}

		/// <summary>
		/// Forwards the start of a drag on any cursor line, with the controller as sender.
		/// </summary>
		private void Cursor_BeginDragLine(object sender, EventArgs e)
		{
			if (this.BeginDragCursor != null)
			{
				this.BeginDragCursor(this, e);
			}
		}

		/// <summary>
		/// Raises CursorFixed when a drag on any cursor line ends.
		/// </summary>
		private void Cursor_EndDragLine(object sender, EventArgs e)
		{
			if (this.CursorFixed != null)
			{
				this.CursorFixed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The shared follow-up for every cursor move. It reapplies the mode stored on the result's
		/// profile line, raises CursorMoved with the moved line as sender, queues a refresh and
		/// saves vertical positions.
		/// </summary>
		private void AfterCursorMove(M3DChartColorLine cursor)
		{
			if (this.currentResult != null)
			{
				// カーソルが移動し、任意位置が選択されているとき常時追従する操作が含まれる場合もある
				this.AutoMoveHCursors(this.currentResult.ProfileLine.HorizontalCursorModeInfo);
			}
			// カーソルが動いたことを知らせるイベントを呼び出す。
			if (this.CursorMoved != null)
			{
				this.CursorMoved(cursor, EventArgs.Empty);
			}

			// 強制再描画する
			if (this.chart.Visible)
			{
				// BeginInvoke queues the refresh on the chart's message loop, so it runs after the
				// current handler finishes. It is skipped while the chart is hidden.
				this.chart.BeginInvoke(new MethodInvoker(() => this.chartOperator.Refresh()));
			}

			// 操作中のプロファイルに変更があるとき
			if (!this.isProfileLineChanging && this.currentResult != null)
			{
				// 操作している状態を保存する
				if (cursor == this.vCursor1)
				{
					this.state.ProfileVCursor1 = this.vCursor1.Value;
					this.state.ProfileVCursorUnit = this.currentResult.XYCalibration.Unit;
				}
				else if (cursor == this.vCursor2)
				{
					this.state.ProfileVCursor2 = this.vCursor2.Value;
					this.state.ProfileVCursorUnit = this.currentResult.XYCalibration.Unit;
				}
			}
		}

		/// <summary>
		/// Repositions the horizontal lines for the given mode. It does nothing if either line is
		/// locked against dragging, if no result is loaded, or in Free mode. Values are written
		/// straight to the lines without AfterCursorMove, so this never triggers itself again.
		/// </summary>
		private void AutoMoveHCursors(HorizontalCursorModeInfo cursorMode)
		{
			// 水平カーソルの移動が拘束されているとき
			if (!hCursor1.AllowDrag || !hCursor2.AllowDrag)
			{
				return;
			}
		
			if (this.currentResult == null)
			{
				return;
			}

			switch (cursorMode.Mode)
			{
				case HorizontalCursorMode.Free:
					{
						// フリーの時は移動しない
						return;
					}
				case HorizontalCursorMode.MaxMin:
					{
						// 指定値から最大／最小値を求めて、表示反映する。
						double minHeight = 0;
						double maxHeight = 0;
						// 2系列が存在しない場合、比較する系列を指定していても無視する。
						if (this.currentResult.ComparisonProfile == null)
						{
							this.currentResult.GetAverageHeightRange(out minHeight, out maxHeight);
						}
						else
						{
							switch (cursorMode.MaxMinMode)
							{
								case HorizontalCursorMaxMinMode.ProfileHeight:
									{
										// プロファイルの高さに合わせて、高さを表示することを指定したとき
										this.currentResult.GetAverageHeightRange(out minHeight, out maxHeight);
										break;
									}
								case HorizontalCursorMaxMinMode.Profile1Height:
									{
										// 1系の高さに合わせて、高さを表示することを指定したとき
										this.currentResult.ComparisonProfile.GetAverageHeightRange(out minHeight, out maxHeight);
										break;
									}
								case HorizontalCursorMaxMinMode.Profile2Height:
									{
										// 1系-2系を含む相殺の高さに合わせて、高さを表示することを指定したとき
										double minHeight1, maxHeight1;
										this.currentResult.GetAverageHeightRange(out minHeight1, out maxHeight1);
										double minHeight2, maxHeight2;
										this.currentResult.ComparisonProfile.GetAverageHeightRange(out minHeight2, out maxHeight2);
										minHeight = Math.Min(minHeight1, minHeight2);
										maxHeight = Math.Max(maxHeight1, maxHeight2);
										break;
									}
								// This pair puts hCursor1 at the main maximum and hCursor2 at the
								// comparison maximum, so hCursor1 can end up above hCursor2.
								case HorizontalCursorMaxMinMode.Profile1Profile2Height:
									{
										// プロファイルの最大値／1系の最大値に合わせる
										minHeight = this.currentResult.MaxAverageHeight;
										maxHeight = this.currentResult.ComparisonProfile.MaxAverageHeight;
										break;
									}
								case HorizontalCursorMaxMinMode.Profile2Profile1Height:
									{
										// プロファイルの最小値／1系の最小値に合わせる
										minHeight = this.currentResult.MinAverageHeight;
										maxHeight = this.currentResult.ComparisonProfile.MinAverageHeight;
										break;
									}
							}
						}
						// hCursor1 always receives the first value of the chosen pair and hCursor2
						// the second.
						this.hCursor1.Value = minHeight;
						this.hCursor2.Value = maxHeight;
						break;
					}
				case HorizontalCursorMode.AutoFollow:
					{
						// 2系プロファイルがない場合は、1系の高さを参照して入力する。
						if (this.currentResult.ComparisonProfile == null)
						{
							// Without a comparison profile, hCursor1 follows the left alias and
							// hCursor2 the right, ignoring the per-cursor follow modes.
							this.FollowVCursor(this.hCursor1, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorL);
							this.FollowVCursor(this.hCursor2, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorR);
						}
						else
						{
							switch (cursorMode.Cursor1AutoFollowMode)
							{
								case HorizontalCursorAutoFollowMode.Profile1Left:
									{
										this.FollowVCursor(this.hCursor1, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorL);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile1Right:
									{
										this.FollowVCursor(this.hCursor1, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorR);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile2Left:
									{
										// The comparison shift is passed so the comparison profile
										// is sampled at the vertical line's X minus the shift, the
										// same rule GetAutoFollowHCursorValue uses.
										this.FollowVCursor(this.hCursor1, this.currentResult.ComparisonProfile, this.currentResult.ComparisonProfileShiftX, this.vCursorL);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile2Right:
									{
										this.FollowVCursor(this.hCursor1, this.currentResult.ComparisonProfile, this.currentResult.ComparisonProfileShiftX, this.vCursorR);
										break;
									}
							}
							switch (cursorMode.Cursor2AutoFollowMode)
							{
								case HorizontalCursorAutoFollowMode.Profile1Left:
									{
										this.FollowVCursor(this.hCursor2, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorL);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile1Right:
									{
										this.FollowVCursor(this.hCursor2, this.currentResult, 0 /*1系結果のの補正値は0*/, this.vCursorR);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile2Left:
									{
										this.FollowVCursor(this.hCursor2, this.currentResult.ComparisonProfile, this.currentResult.ComparisonProfileShiftX, this.vCursorL);
										break;
									}
								case HorizontalCursorAutoFollowMode.Profile2Right:
									{
										this.FollowVCursor(this.hCursor2, this.currentResult.ComparisonProfile, this.currentResult.ComparisonProfileShiftX, this.vCursorR);
										break;
									}
							}
						}
						break;
					}
			}
		}

		/// <summary>
		/// Vカーソルの指定indexにより、Hカーソルに指定位置の高さを適用する。
		/// </summary>
		/// <param name="hCursor">Vカーソルから入力を受けるHカーソル</param>
		/// <param name="profileResult">高さ情報を提供するプロファイル結果</param>
		/// <param name="shiftX">プロファイル結果のシフト長さ</param>
		/// <param name="vCursor">Index検出元Vカーソル</param>
		private void FollowVCursor(M3DChartColorLine hCursor, ProfileResult profileResult, double shiftX, M3DChartColorLine vCursor)
		{
			// Clamps the vertical line's shifted X into the profile's length, converts it to an
			// index and writes that sample's averaged height. An index outside AveHeightList
			// leaves the line unchanged. For example, a line at 12.0 with shift 2.5 reads the
			// sample at 9.5.
			int currentIndex = 0;
			if (profileResult != null)
			{
				double currentX = vCursor.Value - shiftX;
				currentX = Math.Max(currentX, 0);
				currentX = Math.Min(currentX, profileResult.Length);
				currentIndex = profileResult.XToIndex(currentX);
			}
			if (0 <= currentIndex && currentIndex < profileResult.AveHeightList.Length)
			{
				hCursor.Value = profileResult.AveHeightList[currentIndex];
			}
		}

		// Index変換系 - Start

		private double IndexToX(int _index)
		{
			// プロファイルロードしていない場合は、処理を抜ける
			if (this.currentResult != null)
			{
				// Without a result every index maps to X 0.
				return this.currentResult.IndexToX(_index);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Limits X to 0..Length before conversion, so positions dragged or stored outside the
		/// profile map to its first or last index. For example, -3.0 maps to the index of 0.
		/// </summary>
		private int XToIndex(double _x)
		{
			// プロファイルロードしていない場合は、処理を抜ける
			if (this.currentResult != null)
			{
				// Vカーソルが存在するプロファイルの幅にマップ
				double width = _x;
				width = Math.Max(width, 0);
				width = Math.Min(width, this.currentResult.Length);
				return this.currentResult.XToIndex(width);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Unlike XToIndex, there is no clamping; the current result's conversion is used as is,
		/// and 0 is returned without a result.
		/// </summary>
		private int YToHeight(double _y)
		{
			if (this.currentResult != null)
			{
				return this.currentResult.YToHeight(_y);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns 0 without a result; otherwise converts through the current result.
		/// </summary>
		private double HeightToY(int _height)
		{
			if (this.currentResult != null)
			{
				return this.currentResult.HeightToY(_height);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Passes the NaN "no fixed width" marker through. Otherwise it converts the stored width
		/// from its stored unit into the unit requested by the caller.
		/// </summary>
		private double ConvertFixedWidth(CalibrationUnit targetUnit)
		{
			if(double.IsNaN(this.state.ProfileFixedWidth))
			{
				return double.NaN;
			}
			return Calibration.Convert(this.state.ProfileFixedWidth, this.state.ProfileFixedWidthUnit, targetUnit);
		}

		#endregion - Event Handlers -

		#region - Events -

		/// <summary>
		/// CursorMoved is raised with the moved line as sender. CursorFixed and BeginDragCursor use
		/// the controller itself.
		/// </summary>
		public event EventHandler CursorMoved;
		public event EventHandler CursorFixed;
		public event EventHandler BeginDragCursor;

		#endregion - Events -

		#region - IDisposable Member -

		/// <summary>
		/// Clears two of the event lists, detaches and disposes the repeat timer and drops the
		/// stopwatch. Command, line and chart subscriptions are not touched here; Uninitialize
		/// removes those.
		/// </summary>
		public virtual void Dispose()
		{
			this.CursorMoved = null;
			this.CursorFixed = null;
			this.keyDownTimer.Tick -= new EventHandler(this.keyDownTimer_Tick);
			this.keyDownTimer.Dispose();
			this.keyDownTimer = null;
			this.keyDownElapsedTime.Stop();
			this.keyDownElapsedTime = null;
		}

		#endregion
	}
}
