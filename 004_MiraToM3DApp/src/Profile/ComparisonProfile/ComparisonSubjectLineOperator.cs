using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Steema.TeeChart;
using Steema.TeeChart.Styles;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ComparisonProfile {
	/// <summary>
	/// マウスドラッグで比較対象線を移動する操作の実装を提供します。
	/// </summary>
	internal class ComparisonSubjectLineOperator : IMouseOperation, IKeyOperation {
		/// <summary>
		/// 比較対象線の移動対象のチャートを表す、<see cref="ChartControlSet"/>。
		/// </summary>
		private readonly ChartControlSet chartControl;

		/// <summary>
		/// 比較対象線の移動対象の、現在のプロファイル結果。
		/// </summary>
		private ProfileResult currentProfileResult;

		/// <summary>
		/// 現在移動中の、比較対象線に該当する、プロファイル結果。
		/// </summary>
		/// <remarks>
		/// 入力、出力どちらの値も、元の比較対象プロファイルの複製です。
		/// この <see cref="ComparisonSubjectLineOperator"/> を初期化する処理で、
		/// 比較対象プロファイルの軸情報を、現在のプロファイルと同じになるよう調整します。
		/// </remarks>
		private ProfileResult subjectProfileResult;

		/// <summary>
		/// マウスドラッグ開始時のX座標。
		/// <see cref="Axis.CalcPosPoint"/> で変換した値が格納されます。
		/// </summary>
		private double startX;

		/// <summary>
		/// マウスドラッグ開始時のY座標。
		/// <see cref="Axis.CalcPosPoint"/> で変換した値が格納されます。
		/// </summary>
		private double startY;

		/// <summary>
		/// マウスドラッグ中であるかを表す値。
		/// </summary>
		private bool moving;

		/// <summary>
		/// 比較対象プロファイルを表すラインの描画オブジェクト。
		/// </summary>
		private BaseLine line;

		/// <summary>
		/// 比較対象プロファイルの、X方向のシフト値。
		/// 比較対象 ＜ 現在    の場合は0より大きく、
		/// 比較対象 ＞ 現在    の場合は0より小さい値を取ります。
		/// </summary>
		private double shiftX;

		/// <summary>
		/// 比較対象プロファイルの、Z方向のシフト値。
		/// 比較対象 ＞ 現在    の場合は0より大きく、
		/// 比較対象 ＜ 現在    の場合は0より小さい値を取ります。
		/// </summary>
		private double shiftY;

		/// <summary>
		/// 比較対象線を移動させたかを表す値。
		/// </summary>
		private bool moved;

		/// <summary>
		/// 方向キーの押下状態を監視する、タイマー。
		/// </summary>
		private Timer keyDownTimer;
		/// <summary>
		/// 押下している方向キー。
		/// </summary>
		private KeyEventArgs keyDown;

		/// <summary>
		/// キーが押下されてからの経過時間。
		/// </summary>
		private Stopwatch keyDownElapsedTime;


		/// <summary>
		/// <see cref="ComparisonSubjectLineOperator"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="chartControl">比較対象線を移動させるチャートを表す、<see cref="ChartControlSet"/>。</param>
		public ComparisonSubjectLineOperator(ChartControlSet chartControl) {
			this.chartControl = chartControl;
		}


		/// <summary>
		/// 比較対象プロファイルを表す、<see cref="ProfileResult"/>。
		/// <see cref="M3DUIProperties.ProfileDisplayResult.ComparisonProfile"/> プロパティのコピーではありません。
		/// 比較対象線の座標を調整した場合は、
		/// <see cref="M3DUIProperties.ProfileDisplayResult.ComparisonProfile"/> プロパティに変更を反映させてください。
		/// </summary>
		public ProfileResult SubjectProfileResult {
			get { return this.subjectProfileResult; }
		}

		/// <summary>
		/// 比較線のX座標の移動量を表す値。
		/// </summary>
		public double ShiftX {
			get { return this.shiftX; }
		}

		/// <summary>
		/// 比較線のY座標の移動量を表す値。
		/// </summary>
		public double ShiftY {
			get { return this.shiftY; }
		}

		/// <summary>
		/// 線の位置を移動させたか表す値。
		/// </summary>
		public bool Moved {
			get { return this.moved; }
		}


		/// <summary>
		/// この <see cref="ComparisonSubjectLineOperator"/> を初期化します。
		/// </summary>
		/// <param name="currentProfileResult">基準となる、現在のプロファイル結果。</param>
		/// <param name="srcSubjectProfileResult">
		///		比較対象線の初期値となる、比較対象のプロファイル結果。<para/>
		///		内部で比較対象プロファイルの複製を作成し、複製したプロファイルの軸の単位を
		///		<paramref name="currentProfileResult"/> の単位と同じになるよう調整を行います。
		/// </param>
		/// <param name="shiftX">比較対象線の初期 X 座標の移動量。</param>
		/// <param name="shiftY">比較対象線の初期 Y 座標の移動量。</param>
		public void Initialize(ProfileResult currentProfileResult, ProfileResult srcSubjectProfileResult, double shiftX, double shiftY) {
			this.currentProfileResult = currentProfileResult;

			// 引数に指定された比較対象プロファイルを変更しないように複製して使用する。
			this.subjectProfileResult = (ProfileResult)srcSubjectProfileResult.Clone();

			// 表示単位を現在の表示単位に合わせる。
			// 複製したプロファイル結果に元のプロファイルから単に軸を移動する比較結果を反映してしまうと、
			// 現在単位での比較対象プロファイルの正しい値を取得できなくなってしまうので、
			// XY軸とZ軸の表示単位を合わせるのみで、補正(回転・水平とZ Offset)を反映する必要はない。
			Calibration xyCalibration = this.subjectProfileResult.XYCalibration.Clone();
			// Both calibrations are cloned before conversion so the clone returned by
			// ProfileResult.Clone never shares calibration objects with the source profile.
			Calibration zCalibration = this.subjectProfileResult.ZCalibration.Clone();
			xyCalibration.Convert(this.currentProfileResult.XYCalibration.Unit);
			zCalibration.Convert(this.currentProfileResult.ZCalibration.Unit);
			// Only the units are aligned; rotation, leveling and Z offset corrections are
			// deliberately not applied here, so AveHeightList stays comparable in the current
			// profile's units.
			this.subjectProfileResult.SetCalibration(xyCalibration, zCalibration);

			// 現在単位に変換したシフト量を初期化する。
			this.shiftX = Calibration.Convert(shiftX, srcSubjectProfileResult.XYCalibration.Unit, subjectProfileResult.XYCalibration.Unit);
			this.shiftY = Calibration.Convert(shiftY, srcSubjectProfileResult.ZCalibration.Unit, subjectProfileResult.ZCalibration.Unit);
		}

		/// <summary>
		/// この <see cref="ComparisonSubjectLineOperator"/> を初期化します。
		/// </summary>
		public void Initialize() {
			// ドラッグ移動時に同時にズームしてしまうとコントロール点がずれてしまい、
			// 思ったところにラインが移動しないので、ズームを無効にする。
			this.chartControl.Chart.Zoom.Direction = ZoomDirections.None;

			// Zoom is disabled first because a drag that also zooms would move the axis scale
			// under the recorded start point.
			this.chartControl.Chart.Cursor = Cursors.SizeAll;
			this.moving = false;
			this.moved = false;

			// 比較対象プロファイルを表すラインを新規作成し、チャートに追加する。
			this.line = AppProperties.M3DConfig.ProfileConfig.ChartLineStyle.CreateLine();
			this.line.Visible = true;
			// UpdateLine must run after the line is created and before it is added, so the series
			// appears already offset by the initial shift.
			this.UpdateLine(this.shiftX, this.shiftY);
			this.chartControl.Chart.Series.Add(this.line);
			this.line.LinePen.Color = System.Drawing.Color.Lime;

			// カーソルを操作しない
			this.chartControl.VCursor1.Active = false;
			// All four chart cursors are deactivated so a drag on the chart moves only the
			// comparison line; Uninitialize reactivates them.
			this.chartControl.VCursor2.Active = false;
			this.chartControl.HCursor1.Active = false;
			this.chartControl.HCursor2.Active = false;

			// KeyDown 用のタイマーを使って、矢印キーの押下を実装する。
			this.keyDownTimer = new Timer();
			// The 50 ms tick is the repeat interval for a held arrow key; the step size per tick
			// grows with hold time in keyDownTimer_Tick.
			this.keyDownTimer.Interval = 50;
			this.keyDownTimer.Tick += this.keyDownTimer_Tick;

			this.keyDownElapsedTime = new Stopwatch();

			// LostFocus is hooked so a key released outside the chart cannot leave keyDown set and
			// the timer running.
			this.chartControl.Chart.LostFocus += this.Chart_LostFocus;
		}

		/// <summary>
		/// この <see cref="ComparisonSubjectLineOperator"/> を破棄します。
		/// </summary>
		public void Uninitialize() {
			this.chartControl.Chart.Zoom.Direction = ZoomDirections.Both;

			this.chartControl.Chart.Cursor = Cursors.Default;
			// Remove すると DataSource から Data が消えてしまうのでほんとは避けたいが…
			this.chartControl.Chart.Series.Remove(this.line);
			// The series is removed before disposal; Uninitialize assumes Initialize ran, since
			// line, keyDownTimer and keyDownElapsedTime are dereferenced without null checks.
			this.line.Dispose();
			this.line = null;

			this.subjectProfileResult = null;
			this.currentProfileResult = null;

			// カーソルの操作を再開する
			this.chartControl.VCursor1.Active = true;
			this.chartControl.VCursor2.Active = true;
			this.chartControl.HCursor1.Active = true;
			this.chartControl.HCursor2.Active = true;

			this.keyDownTimer.Tick -= this.keyDownTimer_Tick;
			this.keyDownTimer.Dispose();
			this.keyDownTimer = null;

			this.keyDownElapsedTime.Stop();
			this.keyDownElapsedTime = null;

			this.chartControl.Chart.LostFocus -= this.Chart_LostFocus;
		}

		/// <summary>
		/// マウスの押下操作を、比較対象線の移動に反映させ、移動を開始します。
		/// </summary>
		/// <param name="_sender">イベントの発生元。</param>
		/// <param name="_e">イベント データ。</param>
		public void MouseDown(object _sender, MouseEventArgs _e) {
			// 左クリックのとき以外は移動対象外とする
			if (_e.Button != MouseButtons.Left) {
				this.moving = false;
				// A non-left press cancels any drag in progress and redraws at the committed
				// shift, discarding the uncommitted preview from MouseMove.
				this.UpdateLine(this.shiftX, this.shiftY);
				return;
			}

			// チャートエリア外でのマウスクリックを無視する。
			if (!this.chartControl.DisplayChartBounds.Contains(_e.Location)) {
				return;
			}

			// クリック時座標を記録し操作を開始する
			this.startX = this.chartControl.HorizontalAxis.CalcPosPoint(_e.X);
			// Start coordinates are stored in axis values, not pixels, so later deltas are
			// directly in profile units.
			this.startY = this.chartControl.VerticalAxis.CalcPosPoint(_e.Y);

			this.moving = true;
		}

		/// <summary>
		/// マウスのボタンの離す操作を、比較対象線の移動に反映させ、移動を終了します。
		/// </summary>
		/// <param name="_sender">イベントの発生元。</param>
		/// <param name="_e">イベント データ。</param>
		public void MouseUp(object _sender, MouseEventArgs _e) {
			// 左クリックが離れていないとき、またはマウスドラッグ中のみ処理を実行する
			if (_e.Button != MouseButtons.Left || !this.moving) {
				return;
			}
			this.moving = false;

			// マウスボタンを離したときの移動量を、記録した位置とクリック位置から求め、オフセットする
			double pixelX = this.chartControl.HorizontalAxis.CalcPosPoint(_e.X);
			// The drag delta is added to the committed shift, then clamped; for example startX 10,
			// release at 14 and shiftX 3 gives 7 before clamping.
			this.shiftX = this.AdjustShiftXValue(pixelX - this.startX + this.shiftX);

			double pixelY = this.chartControl.VerticalAxis.CalcPosPoint(_e.Y);
			// The Y shift has no clamp, unlike X.
			this.shiftY = pixelY - this.startY + this.shiftY;

			this.moved = true;
		}

		/// <summary>
		/// マウスのドラッグ操作を、比較対象線の移動に反映させます。
		/// </summary>
		/// <param name="_sender">イベントの発生元。</param>
		/// <param name="_e">イベント データ。</param>
		public void MouseMove(object _sender, MouseEventArgs _e) {
			if (!this.moving) {
				return;
			}

			// チャートエリア外でのマウスクリックを無視する。
			if (!this.chartControl.DisplayChartBounds.Contains(_e.Location)) {
				// Moves outside the chart area are ignored, so the preview stays at the last
				// in-bounds position until the next move or release.
				return;
			}

			// マウス移動中は、マウスの移動量をShiftXまたはShiftYに反映させる
			double pixelX = this.chartControl.HorizontalAxis.CalcPosPoint(_e.X);
			// The preview uses temporary shifts; shiftX and shiftY change only on MouseUp, so
			// MouseUp computes from the same start point.
			double tmpShiftX = this.AdjustShiftXValue(pixelX - this.startX + this.shiftX);

			double pixelY = this.chartControl.VerticalAxis.CalcPosPoint(_e.Y);
			double tmpShiftY = pixelY - this.startY + this.shiftY;

			this.UpdateLine(tmpShiftX, tmpShiftY);
		}

		/// <summary>
		/// マウスホイール操作は無効。
		/// </summary>
		public void MouseWheel(object _sender, MouseEventArgs _e) {
		}

		/// <summary>
		/// チャート上にマウスが入ったとき呼ばれます。処理はありません。
		/// </summary>
		/// <param name="_sender">イベントの発生元。</param>
		/// <param name="_e">イベント データ。</param>
		public void MouseEnter(object _sender, EventArgs _e) {
		}

		/// <summary>
		/// チャート上からマウスが出たときに呼ばれます。処理はありません。
		/// </summary>
		/// <param name="_sender">イベントの発生元。</param>
		/// <param name="_e">イベント データ。</param>
		public void MouseLeave(object _sender, EventArgs _e) {
		}


		/// <summary>
		/// 矢印キーの押下を比較線の移動に反映させて移動を開始または更新します。
		/// </summary>
		/// <param name="sender">イベントの発生元。</param>
		/// <param name="e">イベント データ。</param>
		public void KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down) {
				return;
			}

			// The first KeyDown moves one step immediately; repeated KeyDown events for the same
			// key only start the repeat timer, so auto-repeat from the OS does not add extra
			// steps.
			if (this.keyDown == null) {
				switch (e.KeyCode) {
					case Keys.Left:
					case Keys.Right: {
							// 1 ピクセル分の横方向のオフセット量を計算する。
							int pixelValue = e.KeyCode == Keys.Left ? -1 : 1;
							// IndexToX(±1) is taken as the X size of one index step; this assumes
							// IndexToX(0) is 0, unlike the Y case which subtracts HeightToY(0).
							double shiftValue = this.currentProfileResult.IndexToX(pixelValue);
							shiftValue += this.shiftX;
							shiftValue = this.AdjustShiftXValue(shiftValue);

							// 一度の押下 1 ピクセル分摺動する。
							if (this.shiftX != shiftValue) {
								this.moved = true;
								this.shiftX = shiftValue;
								this.UpdateLine(this.shiftX, this.shiftY);
							}
						}
						break;

					case Keys.Up:
					case Keys.Down: {
							// 1 ピクセル分の縦方向のオフセット量を計算する。
							int pixelValue = e.KeyCode == Keys.Down ? -1 : 1;
							// Subtracting HeightToY(0) turns the mapping into a pure delta for one
							// unit, removing any offset in the conversion.
							double shiftValue = this.currentProfileResult.HeightToY(pixelValue) - this.currentProfileResult.HeightToY(0);
							shiftValue += this.shiftY;

							// 1 ピクセル分摺動する。
							if (this.shiftY != shiftValue) {
								this.moved = true;
								this.shiftY = shiftValue;
								this.UpdateLine(this.shiftX, this.shiftY);
							}
						}
						break;
				}

				// The pressed key is remembered even when the clamp prevented movement, so KeyUp
				// and the timer still match it.
				this.keyDown = e;
				return;
			}

			if (this.keyDown.KeyCode != e.KeyCode) {
				// A second arrow key pressed while one is held is ignored until the first is
				// released.
				return;
			}

			if (!this.keyDownTimer.Enabled) {
				// The stopwatch restarts only when the timer is idle, so acceleration is measured
				// from the first repeat, not from each repeat event.
				this.keyDownElapsedTime.Reset();
				this.keyDownElapsedTime.Start();
				this.keyDownTimer.Start();
			}
		}

		/// <summary>
		/// 矢印キーの押下を比較線の移動に反映させて移動を終了します。
		/// </summary>
		/// <param name="sender">イベントの発生元。</param>
		/// <param name="e">イベント データ。</param>
		public void KeyUp(object sender, KeyEventArgs e) {
			if (this.keyDown == null) {
				return;
			}

			// KeyUp of a different key leaves the held key's repeat running.
			if (this.keyDown.KeyCode != e.KeyCode) {
				return;
			}

			this.keyDownTimer.Stop();
			this.keyDownElapsedTime.Stop();

			this.keyDown = null;
		}

		/// <summary>
		/// 比較線の位置をリセットし、移動していない状態にします。
		/// </summary>
		/// <remarks>
		/// <para><see cref="Moved"/> プロパティを <c>true</c> に設定します。</para>
		/// </remarks>
		public void ResetPosition() {
			this.moving = false;
			this.shiftX = 0;
			this.shiftY = 0;
			// Reset counts as a move so Set reports the zero shift back to the caller.
			this.moved = true;
			this.UpdateLine(this.shiftX, this.shiftY);
		}


		/// <summary>
		/// 比較線の描画を更新します。
		/// </summary>
		/// <param name="shiftX">比較線の X 座標の移動量。</param>
		/// <param name="shiftY">比較線の Y 座標の移動量。</param>
		/// <remarks>
		/// <para>引数の <paramref name="shiftX"/>、<paramref name="shiftY"/> は、この
		/// <see cref="ComparisonSubjectLineOperator"/> の現在の値 <see cref="ShiftX"/>、<see cref="ShiftY"/>
		/// に反映されません。</para>
		/// </remarks>
		private void UpdateLine(double shiftX, double shiftY) {
			this.line.BeginUpdate();
			try {
				// The series is rebuilt from the subject profile each time; BeginUpdate/EndUpdate
				// keep the chart from repainting per point.
				this.line.Clear();
				for (int i = 0; i < this.subjectProfileResult.HeightList.Length; i++) {
					double x = this.subjectProfileResult.IndexToX(i) + shiftX;
					double y = this.subjectProfileResult.AveHeightList[i] + shiftY;
					this.line.Add(x, y);
				}
			} finally {
				this.line.EndUpdate();
			}
		}


		/// <summary>
		/// <see cref="keyDownTimer"/> の <see cref="Timer.Tick"/> イベントを処理します。
		/// <see cref="keyDown"/> を参考に、比較線の移動を更新します。
		/// </summary>
		/// <param name="sender">イベントの発生元。</param>
		/// <param name="e">イベント データ。</param>
		private void keyDownTimer_Tick(object sender, EventArgs e) {
			// The timer is stopped during the step and restarted in finally, so a slow redraw
			// cannot queue overlapping ticks and an exception does not end repeating.
			this.keyDownTimer.Stop();

			if (this.keyDown == null) {
				return;
			}

			long elapsed = this.keyDownElapsedTime.ElapsedMilliseconds;

			try {
				switch (this.keyDown.KeyCode) {
					case Keys.Left:
					case Keys.Right:
						int pixelValue = 1;
						// Horizontal steps: 1 index under 500 ms, 10 from 500 ms, 100 from 1 s,
						// 500 from 2 s of holding.
						if (elapsed >= 2000) {
							pixelValue = 500;
						} else if (elapsed >= 1000) {
							pixelValue = 100;
						} else if (elapsed >= 500) {
							pixelValue = 10;
						}
						if (this.keyDown.KeyCode == Keys.Left) {
							pixelValue *= -1;
						}

						// 押下時間に応じたピクセル分の横方向のオフセット量を計算する。
						double shiftValue = this.currentProfileResult.IndexToX(pixelValue);
						shiftValue += this.shiftX;
						shiftValue = this.AdjustShiftXValue(shiftValue);

						// 計算したピクセル分摺動する。
						if (this.shiftX != shiftValue) {
							this.moved = true;
							this.shiftX = shiftValue;
							this.UpdateLine(this.shiftX, this.shiftY);
						}
						break;

					case Keys.Up:
					case Keys.Down:
						int pixelValue2 = 1;
						if (elapsed >= 2000) {
							// Vertical steps grow faster than horizontal ones: 1, 100, 1000 and
							// 5000 units at the same thresholds.
							pixelValue2 = 5000;
						} else if (elapsed >= 1000) {
							pixelValue2 = 1000;
						} else if (elapsed >= 500) {
							pixelValue2 = 100;
						}
						if (this.keyDown.KeyCode == Keys.Down) {
							pixelValue2 *= -1;
						}


						// 押下時間に応じたピクセル分の縦方向のオフセット量を計算する。
						double shiftValue2 = this.currentProfileResult.HeightToY(pixelValue2) - this.currentProfileResult.HeightToY(0);
						shiftValue2 += this.shiftY;

						// 計算したピクセル分摺動する。
						if (this.shiftY != shiftValue2) {
							this.moved = true;
							this.shiftY = shiftValue2;
							this.UpdateLine(this.shiftX, this.shiftY);
						}
						break;
				}
			} finally {
				// The timer restarts even when keyDown was cleared mid-tick; the null check at the
				// top then stops it again on the next tick.
				this.keyDownTimer.Start();
			}
		}

		/// <summary>
		/// チャートのフォーカスが失われたとき、キーの押下と経過時間計測停止を強制終了します。
		/// </summary>
		/// <remarks>
		/// <para>キーの押下と経過時間計測が停止しないままだと、次の起動のチャートでの操作が正常に動作しないので、
		/// 念のため、対処を加えます。</para>
		/// </remarks>
		private void Chart_LostFocus(object sender, EventArgs e) {
			if (this.keyDown == null) {
				return;
			}

			this.keyDownTimer.Stop();
			this.keyDownElapsedTime.Stop();

			this.keyDown = null;
		}

		/// <summary>
		/// シフト値を調整した、値を取得します。
		/// </summary>
		/// <param name="shift">シフト値。</param>
		/// <returns>シフト値。</returns>
		/// <remarks>
		/// <para><paramref name="shift"/> の値は、比較線の右端が現在のプロファイルの左端より左に、
		/// 比較線の左端が現在のプロファイルの右端より右に、それぞれ出ないよう調整されます。</para>
		/// </remarks>
		private double AdjustShiftXValue(double shift) {
			double srcRight = this.currentProfileResult.IndexToX(this.currentProfileResult.HeightList.Length - 1);
			// The shift is clamped to [-subjectRight, currentRight]; for example if the subject
			// spans 0..40 and the current profile spans 0..50, the shift stays within -40..50 so
			// the two lines always touch at least at one end.
			return Math.Min(Math.Max(-(this.subjectProfileResult.IndexToX(this.subjectProfileResult.HeightList.Length - 1)), shift), srcRight);
		}
	}
}
