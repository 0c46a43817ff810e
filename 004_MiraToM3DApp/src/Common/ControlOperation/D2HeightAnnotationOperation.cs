/*
 * Shows a floating text label at the pointer giving the calibrated height of the image point
 * beneath it. Initialize adds the hidden label to the viewer's drawable list, and each move or
 * release turns the raw height into a PointHeightResult using the G and XY calibrations and the XY
 * origin, then formats it as the label text. The label is hidden when the point is outside the
 * clipping area or has no valid height data, and when the pointer leaves the image. With the
 * settings constructor, font and colours follow MeasurementResultLabelSetting until Dispose
 * detaches it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// 計測用アノテーション操作（高さ）クラス
    /// </summary>
    class D2HeightAnnotationOperation : ID2AnnotationOperation
    {
        //コントロールと画像
        private D2ViewerCtrl control;
        /// <summary>
        /// Drawable label, added to the viewer's model manager by Initialize and removed by
        /// Uninitialize and Dispose.
        /// </summary>
        private D2Annotation annotation;

        //キャリブレーション
        private Calibration xyCalib;
        /// <summary>
        /// Either calibration may be null; a default Calibration is used in its place when
        /// measuring.
        /// </summary>
        private Calibration gCalib;

        //カーソル位置
        private PointHeightResult cursorPointHeight;

        //計測結果画面設定
        private MeasurementResultLabelSetting setting;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="control">アノテーション備え付けコントロール</param>
        /// <param name="setting">計測結果と書式設定</param>
        public D2HeightAnnotationOperation(D2ViewerCtrl control, MeasurementResultLabelSetting setting, Size offset)
            : this(control, offset)
        {
            //計測結果書式設定
            this.setting = setting;
            // Applies the current settings at once, before any change event arrives; the handler
            // ignores its arguments, so null is passed.
            this.setting_ValueChanged(null, EventArgs.Empty);
            this.setting.PropertyChanged += setting_ValueChanged;
        }

        /// <summary>
        /// Defaults to a lower-left origin at Point.Empty until XYCoordinate replaces it.
        /// </summary>
        private ImageCoordinateData xyCoordinate = new ImageCoordinateData(ImageOrigin.DownLeft, Point.Empty);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="control">アノテーション備え付けコントロール</param>
        /// <param name="offset">カーソルと文字の配置間隔</param>
        public D2HeightAnnotationOperation(D2ViewerCtrl control, Size offset)
        {
            //コントロールと描画先
            this.control = control;

            //アノテーション
            this.annotation = new D2Annotation(Point.Empty, string.Empty, this.control.Font);
            // Offsets set the spacing between the cursor position and the text.
            this.annotation.CursorOffsetX = offset.Width;
            this.annotation.CursorOffsetY = offset.Height;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Dispose()
        {
            //描画物リストの中から削除
            this.control.InnerControl.D2ModelManager.Remove(this.annotation);

            // Dispose is final: the references are dropped, so no other member may be called
            // afterwards.
            this.control = null;
            this.annotation = null;

            if (this.setting != null)
            {
                this.setting.PropertyChanged -= setting_ValueChanged;
                this.setting = null;
            }
        }

        /// <summary>
        /// カーソル位置の高さ等の情報を取得する
        /// </summary>
        public PointHeightResult CursorPointHeight
        {
            // Holds the last valid measurement; it keeps its earlier value while the pointer is
            // over invalid points.
            get { return this.cursorPointHeight; }
        }

        /// <summary>
        /// 実行中か
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return this.annotation.Enabled;
            }
            set
            {
                this.annotation.Enabled = value;
            }
        }

        /// <summary>
        /// XYキャリブレーションの設定
        /// </summary>
        public Calibration XYCalibration
        {
            set { this.xyCalib = value; }
        }

        /// <summary>
        /// Gキャリブレーションの取得と設定
        /// </summary>
        public Calibration GCalibration
        {
            get { return this.gCalib; }
            set { this.gCalib = value; }
        }

        /// <summary>
        /// XY平面の原点を設定する
        /// </summary>
        public ImageCoordinateData XYCoordinate
        {
            set { this.xyCoordinate = value; }
        }

        #region ID2ViewerControlOperation メンバ

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            //非表示にして
            this.annotation.Enabled = false;

            //描画物リストの中に追加
            this.control.InnerControl.D2ModelManager.Add(this.annotation);
        }

        /// <summary>
        /// 終了化
        /// </summary>
        public void Uninitialize()
        {
            //描画物リストの中から削除
            this.control.InnerControl.D2ModelManager.Remove(this.annotation);
        }

        /// <summary>
        /// イメージ上でマウスボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // 使わない
        }

        /// <summary>
        /// イメージ上でマウスボタンが離された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // A release is handled as a move so the label reflects the final pointer position.
            this.MouseMoveOnModel(sender, e);
        }

        /// <summary>
        /// イメージ上でマウスが動いた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            // Any exception during the lookup or measurement is swallowed, leaving the label and
            // CursorPointHeight as they were.
            try
            {
                //カーソル位置が有効かどうかチェックして
                Point cursor = new Point(e.ImageX, e.ImageY);
                // A point is valid only if it passes the clipping test when clipping is on and
                // also has height data.
                Boolean valid = false;

                //クリッピング中で、カーソル位置がクリップ区域の外部か
                if (!this.control.Clipping || D3ViewerUtility.IsPointInClippingArea(this.control.InnerControl.D3ViewerData, cursor))
                {
                    //カーソル位置が高さデータ対象か
                    if (D3ViewerUtility.IsValidData(this.control.InnerControl.D3ViewerData, cursor))
                    {
                        valid = true;
                    }
                }

                if (valid)
                {
                    //高さ取得
                    Int32 height = this.control.InnerControl.D3ViewerData.ModelData.HeightData.GetHeight(cursor);

                    // 高さ計測
                    this.cursorPointHeight = new PointHeightResult(height, cursor,
                        this.gCalib ?? new Calibration(), this.xyCalib ?? new Calibration(), this.xyCoordinate);
                    // Calibrated value that the formatter turns into the label text.
                    MeasurementValue value = this.cursorPointHeight.Value;

                    //アノテーション更新
                    this.annotation.Location = cursor;
                    this.annotation.Annotation = MeasurementValueStringMaker.GetPointHeightString(value);
                    // Re-enabled on every valid point because an earlier invalid point may have
                    // hidden it.
                    this.annotation.Enabled = true;
                }
                else
                {
                    this.annotation.Enabled = false;
                }
            }
            catch (Exception)
            {
                //取得値やキャリブレーション形式が壊れていたら何もしない
            }
        }

        /// <summary>
        /// イメージ上でマウスホイールを動かした
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            // 使わない
        }

        /// <summary>
        /// マウスがイメージに入った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            // Entering shows the label with its last text and position until the next move
            // recomputes them.
            this.annotation.Enabled = true;
        }

        /// <summary>
        /// マウスがイメージから出た
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            this.annotation.Enabled = false;
        }
        #endregion

        #region 表示設定

        /// <summary>
        /// 計測結果画面設定が変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setting_ValueChanged(object sender, EventArgs e)
        {
            // The configured font is passed through the application scale before it is used.
            this.annotation.Font = M3DApplicationScale.ScaleFont(this.setting.Font);
            this.annotation.ForeColor = this.setting.ForeColor;

            //枠は背景と同色にする
            this.annotation.BackColor = this.setting.BackColor;
            // The frame takes the background colour, so no separate border shows.
            this.annotation.FrameColor = this.setting.BackColor;
        }
        #endregion
    }
}
