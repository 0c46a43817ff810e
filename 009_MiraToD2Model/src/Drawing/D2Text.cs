/*
 * Draws a text label anchored at Location with a chosen alignment, either directly on the target
 * or over a solid background box. GetFont builds a new font on every call, scaled by the inverse
 * zoom when DispSizeFixed is set so the text keeps its on-screen size. Draw and GetTextSize
 * measure with that font and dispose of it afterwards. Draw shifts the anchor by the measured size
 * according to TextAlign. It then either draws the string or renders it into a bitmap cleared to
 * BackColor and draws the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
    public class D2Text : ID2Model
    {
        private bool enabled = true;
        private string text = "";
        /// <summary>
        /// Default font; every draw works on a font made from it by GetFont, so replacing it
        /// through Font takes effect at the next draw.
        /// </summary>
        private Font font = new Font("MSゴシック", 10);
        private Point location;
        private Color color;
        private Color backColor = Color.Transparent;
        private ContentAlignment textAlign = ContentAlignment.TopLeft;
        private bool bDispSizeFixed;

        public D2Text()
        {
        }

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

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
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

        public Size Size
        {
            get
            {
                // Measures with the Graphics of a throwaway 1x1 bitmap and the unscaled font, so
                // the result ignores DispSizeFixed and any transform. Fractions are truncated, so
                // 40.8 by 12.6 gives 40 by 12.
                using(Image img = new Bitmap(1, 1))
                {
                    using(Graphics g = Graphics.FromImage(img))
                    {
                        SizeF size = g.MeasureString(Text, Font);

                        return new Size((int)size.Width, (int)size.Height);
                    }
                }
            }
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return textAlign;
            }
            set
            {
                textAlign = value;
            }
        }

        /// <summary>
        /// 表示サイズを固定するか否か
        /// </summary>
        public bool DispSizeFixed
        {
            get
            {
                return bDispSizeFixed;
            }
            set
            {
                bDispSizeFixed = value;
            }
        }

        public SizeF GetTextSize(Graphics g)
        {
            float ratio;
            // The font from GetFont is a new object owned by this method, hence the using block.
            using(var f = GetFont(g, out ratio))
            {
                return g.MeasureString(text, f);
            }
        }

        public void Draw(Graphics g, Rectangle clipRect)
        {
            float ratio;
            var f = GetFont(g, out ratio);
            using(f)
            {
                SizeF size = g.MeasureString(text, f);

                float x;
                float xWidth = 0.0f;
                // The horizontal offset from the anchor is 0 for left, half the width for centre
                // and the full width for right. Example: Location (100,50), size 40x12 and
                // MiddleCenter give x = 80 and, below, y = 44.
                switch(textAlign)
                {
                    default:
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        xWidth = size.Width / 2.0f;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        xWidth = size.Width;
                        break;
                }
                x = location.X - xWidth;

                float y;
                float yHeight = 0;
                switch(textAlign)
                {
                    default:
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        yHeight = size.Height / 2.0f;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        yHeight = size.Height;
                        break;
                }
                y = this.location.Y - yHeight;

                if(BackColor == Color.Transparent)
                {
                    using(Brush brush = new SolidBrush(Color))
                    {
                        // The rendering hint is set on the caller's Graphics and stays set after
                        // Draw returns.
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        g.DrawString(Text, f, brush, x, y);
                    }
                }
                else
                {
                    // A Bitmap cannot have a zero or negative side, so text that measures under
                    // one unit in either direction is not drawn at all.
                    if((int)size.Width <= 0 || (int)size.Height <= 0)
                    {
                        return;
                    }

                    // The box has the truncated measured size and is placed at the same aligned x
                    // and y as the plain text would be.
                    using(Bitmap img = new Bitmap((int)size.Width, (int)size.Height))
                    {
                        using(Graphics imgGraph = Graphics.FromImage(img))
                        {
                            imgGraph.Clear(BackColor);
                            using(Brush brush = new SolidBrush(Color))
                            {
                                imgGraph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                                imgGraph.DrawString(Text, f, brush, 0, 0);
                            }
                        }
                        g.DrawImage(img, x, y);
                    }
                }
            }
        }

        private Font GetFont(Graphics g, out float ratio)
        {
            Font dispFont = null;
            ratio = 1.0f;
            if(!bDispSizeFixed)
            {
                // Clone gives the caller its own font to dispose of without touching the stored
                // one.
                dispFont = (Font)font.Clone();
            }
            else
            {
                Matrix m = g.Transform;
                ratio = Math.Max(1.0f / m.Elements[0], 1.0f / m.Elements[3]);
                // Example: at zoom 2 the ratio is 0.5, so a 10-point font becomes 5 and appears at
                // its original size on screen. The new font takes the constructor's default unit,
                // points, rather than font.Unit.
                dispFont = new Font(font.FontFamily, font.Size * ratio, font.Style);
            }

            return dispFont;
        }
    }
}
