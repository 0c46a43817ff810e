/*
 * Draws a polyline outline or a filled polygon on a GDI+ Graphics, while subclasses supply the
 * points and the shape-specific calls. Draw checks the colour and the subclass's CanDraw,
 * optionally lifts the clip, and scales the pen width against the current transform. It then calls
 * either DrawLines with a dashed pen or FillLines with a solid brush, and restores the clip at the
 * end. The properties are plain stored values with no change notification.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
    public class D2PolyLineBase : ID2ModelEx
    {
        private bool enabled = true;
        private Color color = Color.White;
        private Color backColor = Color.Transparent;
        private float width = 1.0f;
        private DashStyle dashStyle;

        public D2PolyLineBase()
        {
        }

        #region ID2Model メンバ

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return dashStyle;
            }
            set
            {
                dashStyle = value;
            }
        }

        public bool Unclip { get; set; }

        public void Draw(Graphics g, Rectangle clipRect)
        {
            RectangleF? prevClip = null;

            try
            {
                // The base CanDraw returns false, so an instance of this class itself never draws
                // anything.
                if(color == Color.Empty || !CanDraw())
                {
                    return;
                }

                //クリップの一時解除
                if(Unclip && !g.IsClipEmpty)
                {
                    prevClip = g.ClipBounds;
                    g.ResetClip();
                }

                //ペン幅の調整値
                Matrix m = g.Transform;
                // Elements[0] and Elements[3] are the x and y scale entries of the transform, and
                // taking the larger inverse keeps the stroke about Width device pixels thick on
                // the more shrunken axis. Example: a scale of 4 by 2 gives max(0.25, 0.5) = 0.5,
                // so a width of 1 becomes 0.5 world units, which is 1 pixel vertically and 2
                // pixels horizontally.
                float ratio = Math.Max(1.0f / m.Elements[0], 1.0f / m.Elements[3]);

                // Fill and outline exclude each other: any background other than Color.Transparent
                // fills the shape and draws no outline. Color equality also compares known-colour
                // identity, so an ARGB value with zero alpha still counts as a fill colour.
                if(backColor == Color.Transparent)
                {
                    using(Pen pen = new Pen(Color, Width * ratio))
                    {
                        pen.DashStyle = dashStyle;
                        DrawLines(g, pen);
                    }
                }
                else
                {
                    using(Brush brush = new SolidBrush(backColor))
                    {
                        FillLines(g, brush);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // ClipBounds held only the bounding rectangle, so a non-rectangular clip comes
                // back as that rectangle. The empty catch swallows exceptions from drawing, but
                // this restore still runs.
                if(prevClip != null)
                {
                    g.SetClip(prevClip.Value);
                }
            }
        }

        protected virtual bool CanDraw()
        {
            return false;
        }

        protected virtual void DrawLines(Graphics g, Pen pen)
        {
        }

        protected virtual void FillLines(Graphics g, Brush brush)
        {
        }

        #endregion
    }
}
