using System;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ComparisonProfile {
	/// <summary>
	/// 比較対象プロファイルの位置調整を制御するクラスを提供します。
	/// </summary>
	internal class ProfileComparisonAdjustmentController {
		/// <summary>
		/// プロファイルチャートの操作を実行するための、<see cref="M3DControlOperationManager"/>。
		/// </summary>
		private readonly M3DControlOperationManager operationManager;

		/// <summary>
		/// プロファイルの位置調整操作の実装を提供する <see cref="ComparisonSubjectLineOperator"/>。
		/// </summary>
		private readonly ComparisonSubjectLineOperator operation;

		/// <summary>
		/// プロファイルチャートを制御する <see cref="ProfileChartOperator"/>。
		/// </summary>
		private readonly ProfileChartOperator chartOperator;

		/// <summary>
		/// 位置調整操作中であるかを表す値。
		/// </summary>
		private bool adjusting;

		/// <summary>
		/// X座標の単位を表す、<see cref="Calibration"/>。
		/// </summary>
		private Calibration xCalibration;

		/// <summary>
		/// Y座標の単位を表す、<see cref="Calibration"/>。
		/// </summary>
		private Calibration yCalibration;

		/// <summary>
		/// X座標のシフト値。
		/// </summary>
		private double shiftX;

		/// <summary>
		/// Y座標のシフト値。
		/// </summary>
		private double shiftY;

		/// <summary>
		/// プロファイル比較の位置調整の終了を通知する <see cref="EventHandler"/>。
		/// </summary>
		/// <remarks>
		/// <para>このイベントを処理して、後続の操作を継続してください。</para>
		/// </remarks>
		public event EventHandler EndAdjustment;


		/// <summary>
		/// <see cref="ProfileComparisonAdjustmentController"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="chartControls">プロファイル比較の位置調整を制御するチャートを表す、<see cref="ChartControlSet"/>。</param>
		/// <param name="chartOperator">プロファイルチャートの描画を制御する、<see cref="ProfileChartOperator"/>。</param>
		public ProfileComparisonAdjustmentController(ChartControlSet chartControls, ProfileChartOperator chartOperator) {
			this.chartOperator = chartOperator;
			this.operationManager = new M3DControlOperationManager(chartControls.Chart);
			this.operation = new ComparisonSubjectLineOperator(chartControls);
		}


		/// <summary>
		/// 位置調整操作中であるかを表す値。
		/// <para><c>true</c> の場合位置調整中です。</para>
		/// </summary>
		public bool IsUnderAdjustment {
			get { return this.adjusting; }
		}

		/// <summary>
		/// X座標の単位を表す、<see cref="Calibration"/>。
		/// </summary>
		/// <remarks>
		/// <para>このプロパティを取得するタイミングは、<see cref="Set"/> メソッド実行後のみです。</para>
		/// </remarks>
		public Calibration XCalibration {
			get { return this.xCalibration; }
		}

		/// <summary>
		/// X座標のシフト値。
		/// </summary>
		/// <remarks>
		/// <para>このプロパティを取得するタイミングは、<see cref="Set"/> メソッド実行後のみです。</para>
		/// </remarks>
		public double ShiftX {
			get { return this.shiftX; }
		}

		/// <summary>
		/// Y座標の単位を表す、<see cref="Calibration"/>。
		/// </summary>
		/// <remarks>
		/// <para>このプロパティを取得するタイミングは、<see cref="Set"/> メソッド実行後のみです。</para>
		/// </remarks>
		public Calibration YCalibration {
			get { return this.yCalibration; }
		}

		/// <summary>
		/// Y座標のシフト値。
		/// </summary>
		/// <remarks>
		/// <para>このプロパティを取得するタイミングは、<see cref="Set"/> メソッド実行後のみです。</para>
		/// </remarks>
		public double ShiftY {
			get { return this.shiftY; }
		}


		/// <summary>
		/// この <see cref="ProfileComparisonAdjustmentController"/> を初期化します。
		/// </summary>
		public void Initialize() {
			this.adjusting = false;
			this.operationManager.SetOperation(null);
		}

		/// <summary>
		/// この <see cref="ProfileComparisonAdjustmentController"/> を破棄します。
		/// </summary>
		public void Uninitialize() {
			if (this.IsUnderAdjustment) {
				// End is called only while adjusting so EndAdjustment is not raised during
				// teardown of an idle controller.
				this.End();
			}
			// 念のため位置調整操作を解除しておく
			this.operationManager.SetOperation(null);
			this.adjusting = false;
		}

		/// <summary>
		/// プロファイル比較の位置調整を開始します。
		/// </summary>
		/// <param name="currentProfileResult">現在のプロファイルを表す、<see cref="ProfileResult"/>。</param>
		/// <param name="srcSubjectProfileResult">比較対象プロファイルを表す、<see cref="ProfileResult"/>。</param>
		/// <param name="shiftX">X座標の初期シフト値。</param>
		/// <param name="shiftY">Y座標の初期シフト値。</param>
		public void Begin(ProfileResult currentProfileResult, ProfileResult srcSubjectProfileResult, double shiftX, double shiftY) {
			this.adjusting = true;
			// The operator is initialized before it is installed, so no mouse or key event reaches
			// it with a null profile.
			this.operation.Initialize(currentProfileResult, srcSubjectProfileResult, shiftX, shiftY);
			this.operationManager.SetOperation(this.operation);
		}

		/// <summary>
		/// プロファイル比較の位置調整を終了します。
		/// </summary>
		public void End() {
			this.operationManager.SetOperation(null);
			this.adjusting = false;
			if (this.EndAdjustment != null) {
				// End clears the operation and the flag before raising EndAdjustment, so handlers
				// see the controller as no longer adjusting.
				this.EndAdjustment.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// プロファイル比較の位置調整をリセットします。
		/// </summary>
		public void Reset() {
			this.operation.ResetPosition();
			// Reset redraws through the chart operator because ResetPosition updates only the line
			// series, not the shaded comparison area.
			this.chartOperator.Invalidate();
		}

		/// <summary>
		/// 位置調整結果を取得し、位置調整を終了します。
		/// </summary>
		/// <returns>位置調整操作中に比較線が移動した場合は <c>true</c>。それ以外の場合は <c>false</c>。</returns>
		public bool Set() {
			try {
				if (this.operation.Moved) {
					this.shiftX = this.operation.ShiftX;
					// Calibrations are cloned because the operator's profile is released in
					// Uninitialize; the shifts are in these calibrations' units, not the source
					// profile's.
					this.xCalibration = this.operation.SubjectProfileResult.XYCalibration.Clone();
					this.shiftY = this.operation.ShiftY;
					this.yCalibration = this.operation.SubjectProfileResult.ZCalibration.Clone();
					return true;
				}
				// When nothing moved the previous ShiftX, ShiftY and calibrations are kept
				// unchanged.
				return false;
			} finally {
				// End runs in finally so the adjustment always finishes and EndAdjustment is
				// raised on both return paths.
				this.End();
			}
		}
	}
}
