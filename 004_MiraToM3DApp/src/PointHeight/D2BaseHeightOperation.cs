/*
 * Lets the user pick a base height on the 2D viewer. Mouse input is passed unchanged to a point
 * operation, which is given the base-height mark and the height annotation to work with. When that
 * operation raises Pointed, the handler checks clipping and data validity at the chosen point,
 * averages the heights over an area of the size given to the constructor, stores the result and
 * raises SetBaseHeight. Initialize must run before any point is taken, and the mark's colour
 * tracks the setting's BackColor.
 */
namespace MiraTo.M3DApp.PointHeight
{
    using System;
    using System.Drawing;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Measurement;

    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common;
    using MiraTo.M3DApp.Common.ControlOperation;
    using MiraTo.M3DApp.Common.MeasurementResult;
    using MiraTo.M3DApp.Common.Utility;
    using MiraTo.M3DUI.D2View;

    /// <summary>
    /// 2Dの基本高さ操作を行う
    /// </summary>
    class D2BaseHeightOperation : IBaseHeightOperation, ID2ViewerControlOperation
    {
        #region 宣言

        /// <summary> 表示モデルデータ </summary>
        private D3ViewerData data;

        /// <summary> 基本高さ </summary>
        private int baseHeight;

        /// <summary> ポイント操作 </summary>
        private D2PointOperation pointOperation;

        /// <summary> 高さアノテーション表示操作 </summary>
        private D2HeightAnnotationOperation annotationOperation;

        /// <summary> ポイントマーク </summary>
        private D2BaseHeightPointMark pointMark;

        /// <summary> 表示設定 </summary>
        private MeasurementResultLabelSetting setting;

        /// <summary> 表示対象の高さ測定を切り替えた時のコントロールサイズのメモ </summary>
        private readonly Size baseRectSize;

        /// <summary> 2D表示コントロール </summary>
        private D2ViewerCtrl d2Control;

        #endregion

        #region イベント

        /// <summary>基本高さセットイベント</summary>
        public event EventHandler SetBaseHeight;

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_d2Control">表示コントロール</param>
        /// <param name="_renderer">レンダラ</param>
        /// <param name="_setting">表示設定</param>
        /// <param name="_baseRectSize">枠サイズ</param>
        /// <param name="_annotationOffset">アノテーションオフセット</param>
        public D2BaseHeightOperation(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, MeasurementResultLabelSetting _setting,
            Size _baseRectSize, Size _annotationOffset)
        {
            this.d2Control = _d2Control;
            this.data = _d2Control.InnerControl.D3ViewerData;
            this.setting = _setting;
            this.baseRectSize = _baseRectSize;
            // The mark is built with the same size that pointOperation_Pointed passes to
            // GetAverageHeight, so the drawn frame and the averaged area have the same size.
            this.pointMark = new D2BaseHeightPointMark(this.baseRectSize);
            this.annotationOperation = new D2HeightAnnotationOperation(_d2Control, this.setting, _annotationOffset);
            // The annotation and mark are handed to the point operation here; this class keeps its
            // own references only to forward GCalibration, set the colour and dispose them.
            this.pointOperation = new D2PointOperation(_d2Control, _renderer, this.annotationOperation, this.pointMark);
            this.pointOperation.MaskEnable = true;

            // 初回の表示色設定用
            this.setting_ValueChanged(null,EventArgs.Empty);

            // 表示設定の変更のイベントを追加する
            this.setting.PropertyChanged += setting_ValueChanged;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing stops the setting object from keeping this instance alive and from
            // calling setting_ValueChanged after pointMark is cleared below.
            if (this.setting != null)
            {
                // 表示設定の変更のイベントを削除する
                this.setting.PropertyChanged -= setting_ValueChanged;
            }

            this.data = null;

            // Removing a handler that is not attached does nothing in C#, so this is harmless
            // after Uninitialize. Dispose may run only once, because pointOperation and
            // annotationOperation are null afterwards.
            this.pointOperation.Pointed -= pointOperation_Pointed;
            this.pointOperation.Dispose();
            this.pointOperation = null;

            this.annotationOperation.Dispose();
            this.annotationOperation = null;

            this.pointMark = null;

            // Drops all subscribers so none of them is kept reachable through this object.
            SetBaseHeight = null;
        }

        /// <summary>
        /// グリッド設定
        /// </summary>
        public Calibration GCalibration
        {
            // Only forwards to the annotation operation, so it throws after Dispose, once
            // annotationOperation is null.
            set{ this.annotationOperation.GCalibration = value; }
        }

        /// <summary>
        /// 基本高さ
        /// </summary>
        public int BaseHeight
        {
            // Stays 0 until the first accepted point, and keeps its previous value whenever a
            // point is rejected.
            get { return baseHeight; }
        }

        /// <summary>
        /// 基準高さに使用されている枠。
        /// モデルデータ参照。
        /// </summary>
        public Rectangle BaseRectangle
        {
            // Read from the mark each time rather than stored here.
            get { return this.pointMark.Rectangle; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Calling Initialize twice without Uninitialize attaches the handler twice, so
            // SetBaseHeight would be raised twice for each point.
            pointOperation.Initialize();
            pointOperation.Pointed += pointOperation_Pointed;

        }

        /// <summary>
        /// 初期化解除
        /// </summary>
        public void Uninitialize()
        {
            // Detaches before uninitializing the point operation, the reverse of Initialize.
            pointOperation.Pointed -= pointOperation_Pointed;
            pointOperation.Uninitialize();
        }

        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // Every mouse handler forwards unchanged; all pointing logic lives in the point
            // operation.
            pointOperation.MouseDownOnModel(sender, e);
        }

        /// <summary>
        /// マウスアップ
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            pointOperation.MouseUpOnModel(sender, e);
        }

        /// <summary>
        /// マウス移動
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            pointOperation.MouseMoveOnModel(sender, e);
        }

        /// <summary>
        /// マウスホイール
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            pointOperation.MouseWheelOnModel(sender, e);
        }

        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            pointOperation.MouseEnterOnModel(sender, e);
        }

        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            pointOperation.MouseLeaveOnModel(sender, e);
        }

        /// <summary>
        /// 座標決定時の処理
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void pointOperation_Pointed(object sender, EventArgs e)
        {
            // The clipping test runs only when the control has clipping switched on. A point
            // outside the area leaves BaseHeight unchanged and raises no event.
            if (this.d2Control.Clipping)
            {
                // クリッピング領域が表示対象になっていて、中心が領域外なら何もしない
                if (!D3ViewerUtility.IsPointInClippingArea(this.data, pointOperation.Point))
                {
                    return;
                }
            }

            // A point with no valid data is ignored in the same silent way.
            if (D3ViewerUtility.IsValidData(this.data, pointOperation.Point))
            {
                this.baseHeight = D3ViewerUtility.GetAverageHeight(this.data, pointOperation.Point, this.baseRectSize);

                // With no subscribers the delegate is null, hence the check.
                if (SetBaseHeight != null)
                {
                    SetBaseHeight(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 表示設定が変更されたときの処理
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void setting_ValueChanged(object sender, EventArgs e)
        {
            // Runs once from the constructor and again on every PropertyChanged of the setting,
            // whatever property changed.
            this.pointMark.Color = setting.BackColor;
        }

        #endregion
    }
}
