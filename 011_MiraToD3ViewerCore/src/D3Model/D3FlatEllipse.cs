/*
 * Draws an ellipse into a 32-bit ARGB bitmap the size of the figure's Rectangle bounds, converts
 * it to an RGBA DIB and loads it into the inherited Texture. The ellipse has an optional filled
 * background and an outline of a given pen width. Setting Color, BackColor or Width to a new value
 * rebuilds the texture at once, so changes appear on the next render without another call.
 * GetMaterialColor hands the outline color to the base, and Render adds nothing to the base
 * drawing.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3FlatEllipse : D3FlatFigureBase
    {
        private Color m_color;

        private Color m_backColor;

        private float m_width;

        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                // Setting an equal value returns early, so no bitmap is allocated and the texture
                // is not rebuilt.
                if (m_color == value)
                {
                    return;
                }
                m_color = value;
                // While Texture is null this call draws nothing.
                SetDibToTexture();
            }
        }

        public Color BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                if (m_backColor == value)
                {
                    return;
                }
                m_backColor = value;
                SetDibToTexture();
            }
        }

        public float Width
        {
            get
            {
                return m_width;
            }
            set
            {
                if (m_width == value)
                {
                    return;
                }
                m_width = value;
                SetDibToTexture();
            }
        }

        public D3FlatEllipse(IRenderer renderer)
            : base()
        {
            Renderer = renderer;
            m_color = Color.White;
            m_backColor = Color.Transparent;
            // The defaults give a white outline one pixel wide on a transparent background.
            m_width = 1.0f;
        }

        public override void Render()
        {
            base.Render();
        }

        protected override Color GetMaterialColor()
        {
            return m_color;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void SetDibToTexture()
        {
            // With no texture nothing is drawn, so the current colors and width only show after a
            // later call once a texture exists.
            if (Texture != null)
            {
                var r = Rectangle.Bounds;
                var size = r.Size;
                using (var bitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    Graphics graphics = Graphics.FromImage(bitmap);

                    // A transparent background skips the fill and leaves the new bitmap's pixels
                    // as they are, so only the outline is visible.
                    if (m_backColor != System.Drawing.Color.Transparent)
                    {
                        using (Brush brush = new SolidBrush(m_backColor))
                        {
                            graphics.FillEllipse(brush, 0, 0, r.Width, r.Height);
                        }
                    }

                    // When the outline color equals the background color the outline is not drawn,
                    // since it could not be told apart from the fill.
                    if (m_color != m_backColor)
                    {
                        using (Pen pen = new Pen(m_color, (float)m_width))
                        {
                            // A pen stroke is centred on its path, so the ellipse is inset by half
                            // the width and shrunk by a full width to keep the stroke inside the
                            // bitmap. For example, width 4 on 100x50 bounds draws at (2,2) with
                            // size 96x46, and the stroke spans 0 to 100.
                            var px = m_width;
                            var py = m_width;
                            var ax = m_width * 0.5f;
                            var ay = m_width * 0.5f;

                            graphics.DrawEllipse(
                                pen,
                                ax,
                                ay,
                                r.Width - px,
                                r.Height - py);
                        }
                    }

                    // The Graphics is released before the bitmap is read, so all drawing has been
                    // applied to it.
                    graphics.Dispose();

                    // The DIB exists only for the SetImage call and is disposed as soon as that
                    // call returns.
                    using (var dib = Dib.FromImageToRgba32(bitmap))
                    {
                        Texture.SetImage(dib);
                    }
                }
            }
        }
    }
}
