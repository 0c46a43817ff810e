/*
 * Shows a floating label next to the mouse in a 3D viewer with the height of the model point under
 * the cursor. The constructor builds the label annotation with a fixed frame style and takes its
 * font and colours from the label settings, following later setting changes. Initialize adds the
 * annotation, hidden, to the renderer's front models and moves it back to the end whenever another
 * front model is added. Each mouse move or release maps the screen point to a model position and,
 * at a valid point, builds a PointHeightResult from the height and calibrations and shows its
 * formatted text. Dispose and Uninitialize undo the subscriptions and remove the annotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common.ViewerModel;
    using MiraTo.D2Model.Roi;
    using MiraTo.M3DApp.Common.Utility;
    using MiraTo.D3Measurement.PointHeight;
    using MiraTo.M3DApp.Common.MeasurementResult;
    using MiraTo.D3Measurement;

    /// <summary>
    /// D3ビュー画面上マウスオーバ位置高さ注釈の操作定義クラス
    /// </summary>
    class D3HeightAnnotationOperation : ID3AnnotationOperation, IDisposable
    {
        /// <summary>
        /// 対象D3ViewerControlのモデルデータ
        /// </summary>
        D3ViewerControl d3Control;

        /// <summary>
        /// マウス注釈
        /// </summary>
        D3MouseCursorAnnotation annotation;

        /// <summary>
        /// マウス位置に対する静止画位置と高さ情報
        /// </summary>
        PointHeightResult cursorPointHeight;

        /// <summary>
        /// 高さ表示の高さXY方向キャリブレーション情報
        /// </summary>
        Calibration xyCalib;

        /// <summary>
        /// 高さ表示のG方向キャリブレーション情報
        /// </summary>
        Calibration gCalib;

        /// <summary>
        /// 高さラベルのデザイン情報
        /// </summary>
        MeasurementResultLabelSetting setting;

        /// <summary>
        /// 高さ表示のXY座標情報
        /// </summary>
        ImageCoordinateData xyCoordinate = new ImageCoordinateData(D3Measurement.ImageOrigin.XH, Point.Empty);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_d3Control">D3ビューワ画面を表すコントロールクラス</param>
        /// <param name="_offset">高さ注釈のオフセット情報</param>
        /// <param name="_setting">高さラベルのデザイン情報</param>
        public D3HeightAnnotationOperation(D3ViewerControl _d3Control, Size _offset, MeasurementResultLabelSetting _setting)
        {
            this.d3Control = _d3Control;
            // マウス注釈を生成
            this.annotation = new D3MouseCursorAnnotation(_d3Control, _offset.Width, _offset.Height);
            this.annotation.FrameColor = Color.Black;
            this.annotation.FrameWidth = 1;
            this.annotation.TextMarginX = 2;
            this.annotation.TextMarginY = 1;

            this.setting = _setting;
            // Called directly once so the label has the configured font and colours before any
            // setting changes; the handler ignores its arguments.
            setting_ValueChanged(null, EventArgs.Empty);
            this.setting.PropertyChanged += setting_ValueChanged;
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes before dropping the settings so no later change reaches this object.
            if (this.setting != null)
            {
                this.setting.PropertyChanged -= setting_ValueChanged;
                this.setting = null;
            }
            // D3表示モデルクラスの破棄
            this.d3Control.Renderer.FrontModels.Added -= FrontModels_Added;
            // The annotation is taken out of the renderer's front models before it is disposed, so
            // the renderer no longer holds it.
            if (this.annotation != null)
            {
                this.d3Control.Renderer.FrontModels.Remove(this.annotation);
                this.annotation.Dispose();
                this.annotation = null;
            }
            this.d3Control = null;
        }

        /// <summary>
        /// The last result built at a valid point; moving to an invalid point does not clear it, so
        /// it keeps the last shown height.
        /// </summary>
        public PointHeightResult CursorPointHeight
        {
            get { return this.cursorPointHeight; }
        }

        public Calibration XYCalibration
        {
            set { this.xyCalib = value; }
        }

        public Calibration GCalibration
        {
            get { return this.gCalib; }
            set { this.gCalib = value; }
        }

        public ImageCoordinateData XYCoordinate
        {
            set { this.xyCoordinate = value; }
        }

        /// <summary>
        /// 高さ表示設定
        /// </summary>
        public bool Enabled
        {
            // Delegates to the annotation; MouseMove overwrites it on each move, showing it at
            // valid points and hiding it elsewhere.
            get { return this.annotation.Enabled; }
            set { this.annotation.Enabled = value; }
        }

        /// <summary>
        /// 注釈操作の初期化
        /// </summary>
        public void Initialize()
        {
            // 非表示にして
            // 追加するまで表示しない
            this.annotation.Enabled = false;
            // Added while hidden, so it only appears after the first valid mouse position.
            this.d3Control.Renderer.FrontModels.Add(this.annotation);
            // Subscribed after the annotation's own Add, so that Add does not trigger the
            // re-ordering handler.
            this.d3Control.Renderer.FrontModels.Added += FrontModels_Added;
        }

        /// <summary>
        /// 注釈操作の初期化解除
        /// </summary>
        public void Uninitialize()
        {
            this.d3Control.Renderer.FrontModels.Added -= FrontModels_Added;
            this.d3Control.Renderer.FrontModels.Remove(this.annotation);
        }

        /// <summary>
        ///  マウスDown操作
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">マウスイベント引数</param>
        public void MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスUp操作(直接マウスコント0ロを移動したときにMouseMoveが呼ばれないため)
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">マウスイベント引数</param>
        public void MouseUp(object sender, MouseEventArgs e)
        {
            // マウス動作と共通処理にする
            this.MouseMove(sender, e);
        }

        /// <summary>
        ///  マウスMove操作
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">マウスイベント引数</param>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            // ビューワ情報を取得
            var vdata = this.d3Control.D3ViewerData;
            // モデル座標を更新
            var screenPoint = new Point(e.X, e.Y);
            // Converts the screen point to a model position; only its X and Y are used as the
            // image point.
            var modelPosition = MiraTo.M3DApp.Common.Utility.D3ViewerUtility.GetModelPosition(screenPoint, this.d3Control);
            Point imagePoint = new Point(modelPosition.X, modelPosition.Y);
            // The height is only read for points inside the clipping area that carry valid data;
            // elsewhere the label is hidden.
            if (D3ViewerUtility.IsPointInClippingArea(vdata, imagePoint) == true &&
                D3ViewerUtility.IsValidData(vdata, imagePoint) == true)
            {
                int height = vdata.GetHeight(modelPosition.X, modelPosition.Y);
               
                // Missing calibrations are replaced by default Calibration objects, so a result
                // can be built before any calibration is set.
                this.cursorPointHeight = new PointHeightResult(height, imagePoint, this.gCalib == null ? new Calibration() : this.gCalib, this.xyCalib == null ? new Calibration() : this.xyCalib, this.xyCoordinate);
                MeasurementValue mValue = this.cursorPointHeight.Value;

                // Position, text and visibility are updated together, so the label never shows
                // stale text at a new place.
                this.annotation.SetMouseLocation(screenPoint);
                this.annotation.Text = MeasurementValueStringMaker.GetPointHeightString(mValue);
                this.annotation.Enabled = true;
            }
            else
            {
                // 無効な位置では高さ表示をオフ
                this.annotation.Enabled = false;
            }
        }

        /// <summary>
        ///  マウスWheel操作
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">マウスイベント引数</param>
        public void MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// フロントモデルに加わったときのハンドラー
        /// </summary>
        /// <param name="sender">送りもと</param>
        /// <param name="e">引数</param>
        private void FrontModels_Added(object sender, EventArgs e)
        {
            // Removing and re-adding moves the annotation to the end of the front models after
            // another model was added; the handler is detached around this so its own Add does not
            // call it again.
            this.d3Control.Renderer.FrontModels.Added -= FrontModels_Added;
            this.d3Control.Renderer.FrontModels.Remove(this.annotation);
            this.d3Control.Renderer.FrontModels.Add(this.annotation);
            this.d3Control.Renderer.FrontModels.Added += FrontModels_Added;
        }

        /// <summary>
        /// 高さラベル外観設定値の更新
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベント引数</param>
        private void setting_ValueChanged(object sender, EventArgs e)
        {
            // The settings font is passed through M3DApplicationScale.ScaleFont before it is used.
            this.annotation.Font = M3DApplicationScale.ScaleFont(this.setting.Font);
            this.annotation.BackColor = this.setting.BackColor;
            this.annotation.TextColor = this.setting.ForeColor;
        }
    }
}
