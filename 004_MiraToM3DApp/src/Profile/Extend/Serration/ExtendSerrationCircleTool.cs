/*
 * Owns one serration circle and ties together its drawer, its body drag operation and its label
 * drag operation, which all receive the same circle object. Initialize registers both operations
 * with the extended mouse operation, turns drawing on, applies the scaled label font and listens
 * for setting changes; Uninitialize undoes these. InitializeCircle places the circle at the middle
 * of the visible chart only once, when a profile result is present, the tool is enabled and the
 * chart view has reported its size. These three conditions can arrive in any order, so the result
 * setter, Initialize and ChartViewInitialized each try the placement again. After placement, the
 * circle's X and Y are in the common unit chosen from the XY and Z calibrations.
 */
using System;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーション円ツールのクラスです。
    /// </summary>
    class ExtendSerrationCircleTool
    {
        #region フィールド

        // 編集中断面モデル
        private ProfileResult currentProfileResult;
        // サーレーション円描画クラス
        private readonly ExtendSerrationCircleDrawer drawer;
        // サーレーション円
        private readonly ExtendSerrationCircle circle;
        // サーレーション円操作クラス
        private readonly ExtendSerrationCircleOperation operation;

        // サーレーション円ラベル円操作クラス
        private readonly ExtendSerrationCircleLabelOperation labelOperation;
        // プロファイル拡張オペレーションクラス
        private readonly ExtendProfileMouseOperation extendOperation;
        // プロファイルチャート操作クラス
        private readonly ProfileChartOperator chartOperator;
        // プロファイルチャートコントロールセット
        private readonly ChartControlSet chartControl;
        // プロファイル測定コントロールセット(表示関連)
        private readonly ProfileMeasurementControlSet profileMeasurementControls;
        // サーレーション円ツールの設定
        private readonly ExtendProfileSetting setting;
        // 有効なら真
        private bool enabled;
        // 位置が初期化された場合は真
        private bool isCircleInitialized;
        // 画面の大きさが正しい場合は真
        private bool isChartViewInitialized;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="_chartOperator"></param>
        /// <param name="_extendOperation"></param>
        /// <param name="_profileChartControl"></param>
        /// <param name="_setting"></param>
        public ExtendSerrationCircleTool(ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.extendOperation = _extendOperation;
            this.chartOperator = _chartOperator;
            this.chartControl = _profileChartControl.ChartControls;
            this.profileMeasurementControls = _profileChartControl.ProfileMeasurementControls;
            this.setting = _setting;

            // The same circle instance goes to all three helpers, so a move made by either
            // operation is exactly what the drawer draws.
            circle = new ExtendSerrationCircle();
            drawer = new ExtendSerrationCircleDrawer(setting, chartControl, circle);
            operation = new ExtendSerrationCircleOperation(circle, chartOperator, chartControl, _selectResultOperation);
            labelOperation = new ExtendSerrationCircleLabelOperation(circle, chartOperator, chartControl);
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 編集中断面モデルの設定を行います。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            // Every helper gets the new result before InitializeCircle runs, so placement and
            // later hit tests read units from the same result.
            set
            {
                currentProfileResult = value;
                operation.CurrentProfileResult = value;
                labelOperation.CurrentProfileResult = value;
                drawer.CurrentProfileResult = value;

                // 必要なら円の位置を初期化する
                InitializeCircle();
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ツールの初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // Both operations are added here and removed together in Uninitialize.
            extendOperation.AddEdittingOperation(operation);
            extendOperation.AddEdittingOperation(labelOperation);

            // 有効にして再描画する
            enabled = true;
            chartOperator.Invalidate();

            // グラフ下のメッセージを「なし」にする
            profileMeasurementControls.ShowExtendMessage("");

            // ラベルフォントを設定する
            labelOperation.LabelFont = M3DApplicationScale.ScaleFont(setting.LabelFont);

            // Keeps the label operation's hit-test font in step with the setting. Uninitialize
            // removes this handler with an equal delegate.
            setting.ValueChanged += new EventHandler(Setting_ValueChanged);

            // 必要なら円の位置を初期化する
            InitializeCircle();
        }

        /// <summary>
        /// ツールの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            // isCircleInitialized is left set, so a later Initialize keeps the circle where it was
            // instead of centering it again.
            setting.ValueChanged -= new EventHandler(Setting_ValueChanged);

            extendOperation.RemoveEdittingOperation(operation);
            extendOperation.RemoveEdittingOperation(labelOperation);

            // 無効にして再描画する
            enabled = false;
            chartOperator.Invalidate();
        }

        /// <summary>
        /// サーレーションの幅を測定値ボックスから設定します。
        /// </summary>
        /// <param name="value">測定した幅</param>
        /// <param name="unit">測定した幅の単位</param>
        public void SetRadius(decimal value, CalibrationUnit unit)
        {
            // Only the stored radius and its unit change. The label offset and the screen are not
            // updated here.
            circle.Radius = value;
            circle.RadiusUnit = unit;
        }

        /// <summary>
        /// 円の位置を初期化します。
        /// </summary>        
        public void ResetPosition()
        {
            // Clearing the flag lets InitializeCircle place the circle once a result arrives.
            if (currentProfileResult == null)
            {
                // 初期化できないので何もしない
                isCircleInitialized = false;
                return;
            }

            // XYZの単位を調査する
            CalibrationUnit xyUnit = currentProfileResult.XYCalibration.Unit;
            CalibrationUnit zUnit = currentProfileResult.ZCalibration.Unit;
            // Common unit: whichever of the XY and Z units compares lower. Both the circle's X and
            // Y are stored in it.
            CalibrationUnit baseUnit = (xyUnit <= zUnit) ? xyUnit : zUnit;

            // 表示領域の中心を求める
            System.Drawing.Rectangle displayRect = chartControl.DisplayChartBounds;
            // Integer middle of the visible chart area in pixels. For example, bounds at left 10
            // and top 20 with a size of 400 by 300 give (210, 170).
            System.Drawing.Point center = new System.Drawing.Point(displayRect.Left + displayRect.Width / 2, displayRect.Top + displayRect.Height / 2);

            // chartControlの値を使って位置を決める
            System.Drawing.PointF centerInValue = chartControl.PositionToValue(center);

            // chartControlの値からXYZの単位に変換する
            centerInValue.X = (float)Calibration.Convert(centerInValue.X, xyUnit, baseUnit);
            centerInValue.Y = (float)Calibration.Convert(centerInValue.Y, zUnit, baseUnit);
            // 円の半径もXYZの単位に変換する
            double radius = Calibration.Convert((double)circle.Radius, circle.RadiusUnit, baseUnit);

            // 円ラベルの位置を決める ※位置は「XYZの単位がbaseUnitであるとき」のXY座標
            var radiusLabelDefaultPosition = ExtendProfileUtility.GetCircleLabelDefaultPosition(chartControl, centerInValue, radius, baseUnit, currentProfileResult, circle.RadiusLabelText, M3DApplicationScale.ScaleFont(setting.LabelFont));

            // The center must be stored before the label offset below, because that offset is
            // computed by subtracting circle.Center.
            circle.Center = centerInValue;
            // ラベルは、円の中心に依存する座標で表す
            circle.RadiusLabelLocation = new System.Drawing.PointF(radiusLabelDefaultPosition.X - circle.Center.X, radiusLabelDefaultPosition.Y - circle.Center.Y);
            circle.XUnit = baseUnit;
            circle.YUnit = baseUnit;
        }

        /// <summary>
        /// グラフの描画を行います。
        /// </summary>
        /// <param name="_g">グラフィックスを設定します</param>
        public void DrawChart(Graphics3D _g)
        {
            if (currentProfileResult == null)
                return;

            // Drawing happens only while the tool is enabled and a result exists.
            if (enabled)
            {
                drawer.Draw(_g);
            }
        }

        /// <summary>
        /// チャートビューが初期化されるとき呼ばれます。
        /// </summary>
        public void ChartViewInitialized()
        {
            // Marks the chart's display bounds as ready for placement. Until this call,
            // InitializeCircle does not place the circle.
            isChartViewInitialized = true;

            // 必要なら円の位置を初期化する
            InitializeCircle();
        }
        #endregion

        #region サブルーチン

        /// <summary>
        /// 円の位置を初期化します。
        /// </summary>
        private void InitializeCircle()
        {
            if (currentProfileResult == null)
                return;

            // Placement through this path runs at most once. A direct call to ResetPosition
            // centers the circle again regardless of these flags.
            if (enabled && isChartViewInitialized && !isCircleInitialized)
            {
                // 円の位置を初期化する
                ResetPosition();
                isCircleInitialized = true;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 設定による状態の変化に合わせてグラフを再描画します。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントのメッセージ引数</param>
        private void Setting_ValueChanged(object sender, EventArgs e)
        {
            // ラベルフォントを設定する
            labelOperation.LabelFont = M3DApplicationScale.ScaleFont(setting.LabelFont);
        }
        #endregion 
    }
}
