/*
 * Draws a rectangular ROI as an optional fill plus an outline, using the base class for the ROI,
 * colours, width, dash style and change events. Draw gets the rectangle from
 * CalculateDrawingBounds, which can keep the on-screen size constant under zoom. It then lifts the
 * clip if Unclip is set, fills, and strokes the border either as four filled strips outside the
 * rectangle or with a pen. The clip is restored in a finally block, and exceptions are not caught
 * here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing
{
    public class D2Rectangle : D2RoiBase<RectangleRoi>
    {
        /// <summary>
        /// Read by CalculateDrawingBounds; when true, the ROI's width and height are kept as device
        /// pixels.
        /// </summary>
        private bool isDrawSizeFixed;

        public D2Rectangle()
            : base()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #region プロパティ

        /// <summary>
        /// 描画サイズを固定するか否か
        /// </summary>
        public bool IsDrawSizeFixed
        {
            get
            {
                return isDrawSizeFixed;
            }
            set
            {
                isDrawSizeFixed = value;
            }
        }

        /// <summary>
        /// アウトラインを外側に描画するかどうか
        /// </summary>
        public bool IsDrawOuterLine { get; set; }

        #endregion // プロパティ

        #region ID2Model メンバ

        /// <summary>
        /// 図形を描画する
        /// </summary>
        /// <param name="g">描画を実行するGraphics</param>
        /// <param name="clipRect">表示領域</param>
        public override void Draw(Graphics g, Rectangle clipRect)
        {
            // RECTANGLEが設定されていない場合は何もしない
            if(Roi == null)
            {
                return;
            }

            RectangleF drawingBounds = CalculateDrawingBounds(g);

            RectangleF? prevClip = null;

            try
            {
                //クリップの一時解除
                if(Unclip && !g.IsClipEmpty)
                {
                    prevClip = g.ClipBounds;
                    g.ResetClip();
                }

                // 塗りが透明でなければ塗りを描画
                if(BackColor != Color.Transparent)
                {
                    using(Brush brush = new SolidBrush(BackColor))
                    {
                        g.FillRectangle(brush, drawingBounds);
                    }
                }

                //枠線が有効な場合はアウトラインを描画
                if(Color != BackColor && (Color != Color.Transparent) && (Width > 0.0f))
                {
                    // ペン幅 低倍率でも1pixcelの太さを保つ
                    Matrix m = g.Transform;
                    // At zoom 0.5 the ratio is 2, so Width 1 becomes 2 world units, which is still
                    // one pixel on screen.
                    float ratio = Math.Max(1.0f / m.Elements[0], 1.0f / m.Elements[3]);
                    float width = Width * ratio;

                    // アウトラインを外側に描画
                    if(IsDrawOuterLine && DashStyle == DashStyle.Solid)
                    {
                        using(Brush brush = new SolidBrush(Color))
                        {
                            // top
                            g.FillRectangle(
                                brush,
                                drawingBounds.Left - width,
                                drawingBounds.Top - width,
                                drawingBounds.Width + (width * 2),
                                width);
                            // bottom
                            g.FillRectangle(
                                brush,
                                drawingBounds.Left - width,
                                drawingBounds.Bottom,
                                drawingBounds.Width + (width * 2),
                                width);
                            // left
                            g.FillRectangle(
                                brush,
                                drawingBounds.Left - width,
                                drawingBounds.Top - width,
                                width,
                                drawingBounds.Height + (width * 2));
                            // right
                            g.FillRectangle(
                                brush,
                                drawingBounds.Right,
                                drawingBounds.Top - width,
                                width,
                                drawingBounds.Height + (width * 2));
                        }
                    }
                    // アウトラインを内側に描画
                    else
                    {
                        using(Pen pen = new Pen(Color, width))
                        {
                            pen.DashStyle = DashStyle;
                            // Called after DashStyle is set so the helper sees the chosen style;
                            // it also receives the zoom ratio.
                            D2DrawingUtility.AdjustDashPattern(pen, ratio);
                            g.DrawRectangle(pen, drawingBounds.X, drawingBounds.Y,
                                drawingBounds.Width, drawingBounds.Height);
                        }
                    }
                }
            }
            finally
            {
                if(prevClip != null)
                {
                    g.SetClip(prevClip.Value);
                }
            }
        }

        #endregion // ID2Model メンバ

        public RectangleF CalculateDrawingBounds(Graphics g)
        {
            RectangleF rect = RectangleF.Empty;

            // Keeps the ROI centre and divides the size by the scale. Example: bounds
            // (10,10,20,10) at scale 2 give centre (20,15), width 10 and height 5, so the
            // rectangle is (15,12.5,10,5), which renders as 20 by 10 pixels.
            if(IsDrawSizeFixed)
            {
                Rectangle roiBounds = Roi.Bounds;
                PointF center = new PointF(
                    roiBounds.X + (roiBounds.Width / 2.0f),
                    roiBounds.Y + (roiBounds.Height / 2.0f));

                Matrix m = g.Transform;
                var width = roiBounds.Width / m.Elements[0];
                var height = roiBounds.Height / m.Elements[3];

                rect = new RectangleF(
                    center.X - (width / 2.0f),
                    center.Y - (height / 2.0f),
                    width,
                    height);
            }
            else
            {
                // Without a fixed size, the ROI's integer bounds are used unchanged and converted
                // to float.
                rect = Roi.Bounds;
            }

            return rect;
        }
    }
}
