/*
 * Wraps a 2D balloon model as the label of a point-height result, passing font, colours, text,
 * offset and visibility straight through to it. The same balloon instance is exposed as a generic
 * 2D model for drawing and as Baloon for positioning.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.PointHeight
{
    // 点高さ用距離バルーン
    internal class PointHeightResultBalloon : IMeasurementResultD2LabelModel, IDisposable
    {
        // モデル
        private D2Balloon model;

        // コンストラクタ
        public PointHeightResultBalloon()
        {
            this.model = new D2Balloon();
            // AdjustInMonitor is switched on once here, and nothing in this class changes it.
            this.model.AdjustInMonitor = true;
        }

        #region IMeasurementResultD2LabelModel メンバ

        // D2モデル
        public ID2Model D2Model
        {
            get { return this.model; }
        }

        // バルーン
        public D2Balloon Baloon
        {
            get { return this.model; }
        }

        // 寸法位置からバルーンの表示位置までのオフセット
        public Point Offset
        {
            get { return this.Baloon.BalloonOffset; }
            set { this.Baloon.BalloonOffset = value; }
        }

        // 領域
        public RectangleF Bounds
        {
            get { return this.model.BalloonRectangle; }
        }


        // 背景色
        public Color BackColor
        {
            get { return this.model.BackColor; }
            // The frame colour follows the background colour, so the border matches the fill; the
            // getter returns only the background.
            set { this.model.BackColor = value; this.model.FrameColor = value; }
        }

        // フォント
        public Font Font
        {
            get { return this.model.Font; }
            set { this.model.Font = value; }
        }

        // 文字色
        public Color ForeColor
        {
            get { return this.model.ForeColor; }
            set { this.model.ForeColor = value; }
        }

        // 有効フラグ
        public Boolean Enabled
        {
            get { return this.model.Enabled; }
            set { this.model.Enabled = value; }
        }

        // 表示する文字列
        public String Text
        {
            // Convert.ToString turns a null Data into an empty string, so a balloon with no data
            // reads as empty text.
            get { return Convert.ToString(this.model.Data); }
            set { this.model.Data = value; }
        }

        #endregion

        #region IDisposable メンバ

        // IDisposableの実装
        public void Dispose()
        {
            // Only drops the reference to the balloon; the balloon itself is not disposed here.
            this.model = null;
        }

        #endregion
    }
}
