/*
 * Lets the user pick a base height in the 3D viewer. It follows the same flow as the 2D operation:
 * mouse events go to a point operation, and its Pointed event leads to a clipping and validity
 * check, a height average and the SetBaseHeight event. The 3D point is reduced to its X and Y
 * before any lookup. The averaging size is read from the mark's rectangle, and the mark is
 * disposed along with the other helpers.
 */
namespace MiraTo.M3DApp.PointHeight
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Measurement;
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common;
    using MiraTo.M3DApp.Common.ControlOperation;
    using MiraTo.M3DApp.Common.MeasurementResult;
    using MiraTo.M3DApp.Common.Utility;

    /// <summary>
    /// 3Dの基本高さ操作を行う
    /// </summary>
    class D3BaseHeightOperation : IBaseHeightOperation, ID3ViewerControlOperation
    {
        /// <summary> 表示コントロール </summary>
        private D3ViewerControl d3Control;
        /// <summary> ポイント操作 </summary>
        private D3PointOperation pointOperation;
        /// <summary> 高さアノテーション表示操作 </summary>
        private D3HeightAnnotationOperation annotationOperation;
        /// <summary> ポイントマーク </summary>
        private D3BaseHeightPointMark pointMark;
        /// <summary> 基本高さ </summary>
        private int baseHeight;
        /// <summary> 表示設定 </summary>
        private MeasurementResultLabelSetting setting;

        /// <summary>基本高さセットイベント</summary>
        public event EventHandler SetBaseHeight;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_d3Control">表示コントロール</param>
        /// <param name="_renderer">レンダラ</param>
        /// <param name="_setting">表示設定</param>
        /// <param name="_baseRectSize">枠サイズ</param>
        /// <param name="_annotationOffset">アノテーションオフセット</param>
        public D3BaseHeightOperation(D3ViewerControl _d3Control, D3ViewerControlRenderer _renderer, MeasurementResultLabelSetting _setting,
            Size _baseRectSize, Size _annotationOffset)
        {
            this.d3Control = _d3Control;
            this.setting = _setting;
            // Unlike the 2D mark, this one is given the renderer and the viewer data as well as
            // the frame size.
            this.pointMark = new D3BaseHeightPointMark(d3Control.Renderer, this.d3Control.D3ViewerData, _baseRectSize);
            this.annotationOperation = new D3HeightAnnotationOperation(d3Control, _annotationOffset, _setting);
            this.pointOperation = new D3PointOperation(d3Control, _renderer, this.annotationOperation, this.pointMark);
            this.pointOperation.MaskEnable = true;

            // 初回の表示色設定用
            this.setting_ValueChanged(null, EventArgs.Empty);

            // 表示設定の変更のイベントを追加する
            this.setting.PropertyChanged += setting_ValueChanged;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // pointOperation_Pointed dereferences d3Control, so the handler is detached on the
            // next line before the point operation can raise Pointed again. Dispose may run only
            // once, since the helpers are null afterwards.
            this.d3Control = null;
            this.pointOperation.Pointed -= pointOperation_Pointed;
            this.pointOperation.Dispose();
            this.pointOperation = null;

            this.annotationOperation.Dispose();
            this.annotationOperation = null;

            // The mark is disposed here as well as cleared.
            this.pointMark.Dispose();
            this.pointMark = null;

            if (this.setting != null)
            {
                // 表示設定の変更のイベントを削除する
                this.setting.PropertyChanged -= setting_ValueChanged;
                // The setting reference is also cleared, so a later setting_ValueChanged call
                // would throw.
                this.setting = null;
            }

            SetBaseHeight = null;
        }

        /// <summary>
        /// グリッド設定
        /// </summary>
        public Calibration GCalibration
        {
            // Forwards to the annotation operation and is unusable after Dispose.
            set { this.annotationOperation.GCalibration = value; }
        }

        /// <summary>
        /// 基本高さ
        /// </summary>
        public int BaseHeight
        {
            // Stays 0 until the first accepted point and is not changed by rejected points.
            get { return baseHeight; }
        }

        /// <summary>
        /// 基準高さに使用されている枠。
        /// モデルデータ参照。
        /// </summary>
        public Rectangle BaseRectangle
        {
            // Read from the mark; pointOperation_Pointed also takes its averaging size from this
            // rectangle.
            get { return this.pointMark.Rectangle; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            pointOperation.Initialize();
            // Subscribing after the point operation is initialized; a second Initialize without
            // Uninitialize would attach the handler twice.
            pointOperation.Pointed += pointOperation_Pointed;
        }

        /// <summary>
        /// 初期化解除
        /// </summary>
        public void Uninitialize()
        {
            pointOperation.Pointed -= pointOperation_Pointed;
            // Reverse order of Initialize.
            pointOperation.Uninitialize();
        }

        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // All mouse handlers forward unchanged to the point operation.
            pointOperation.MouseDown(sender, e);
        }

        /// <summary>
        /// マウスアップ
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseUp(object sender, MouseEventArgs e)
        {
            pointOperation.MouseUp(sender, e);
        }

        /// <summary>
        /// マウス移動
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            pointOperation.MouseMove(sender, e);
        }

        /// <summary>
        /// マウスホイール
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseWheel(object sender, MouseEventArgs e)
        {
            pointOperation.MouseWheel(sender, e);
        }

        /// <summary>
        /// ポイント決定
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void pointOperation_Pointed(object sender, EventArgs e)
        {
            Point3 point = pointOperation.Point;

            // The Z coordinate is dropped and the lookups use pixel X and Y only. For example, a
            // picked point (120, 45, z) is checked and averaged at (120, 45).
            Point pt = new Point(point.X, point.Y);

            //クリッピング領域が表示対象になっていて、中心座標がクリッピング領域外の場合
            if (!D3ViewerUtility.IsPointInClippingArea(d3Control.D3ViewerData, pt))
            {
                return;
            }

            // Unlike the 2D version, the clipping test above runs without checking a control flag
            // first. Points with no valid data leave BaseHeight unchanged and raise no event.
            if (!D3ViewerUtility.IsValidData(d3Control.D3ViewerData, pt))
            {
                return;
            }

            // The size comes from the mark's current rectangle rather than a stored field, and the
            // Point built here equals pt.
            this.baseHeight = D3ViewerUtility.GetAverageHeight(d3Control.D3ViewerData,
                new Point(point.X, point.Y), this.pointMark.Rectangle.Size);

            // With no subscribers the delegate is null, hence the check.
            if (SetBaseHeight != null)
            {
                SetBaseHeight(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 表示設定が変更されたときの処理
        /// </summary>
        /// <param name="sender">イベントの発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void setting_ValueChanged(object sender, EventArgs e)
        {
            // Runs from the constructor and on every PropertyChanged of the setting.
            this.pointMark.Color = setting.BackColor;
        }
    }
}
