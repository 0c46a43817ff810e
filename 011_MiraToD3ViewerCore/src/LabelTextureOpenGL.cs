/*
 * Holds the settings of a text label drawn into an OpenGL texture, and pushes pixel data to that
 * texture. The size, text, color, alpha and font setters call UpdateImage only when the value
 * changes, while the margin and frame setters just store the value. BeginUpdate and EndUpdate
 * bracket a batch of changes, and EndUpdate clears the flag and calls UpdateImage once. Activate
 * binds the texture, and TransferImage and SetPoint bind it before uploading pixels or emitting a
 * texture coordinate. GetTextureSize rounds label sizes up to powers of two.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    internal partial class LabelTextureOpenGL : ITexture, IDisposable
    {
        /// <summary>
        /// OpenGL texture object name that Activate binds.
        /// </summary>
        private uint m_id;

        private Size m_labelSize;

        private Size m_textureSize;

        private Color m_backColor;

        private Color m_textColor;

        private Font m_font;

        private string m_text;

        private float m_textMarginTop;

        private float m_textMarginLeft;

        private Color m_frameColor;

        private float m_frameWidth;

        private Dib m_dib;

        private ITexturePlugin m_plugin;

        /// <summary>
        /// Set by BeginUpdate, cleared by EndUpdate, and exposed through IsUpdating.
        /// </summary>
        private bool m_updating;

        /// <summary>
        /// Kept within 0 to 255 by the Alpha setter.
        /// </summary>
        private int m_alpha;

        public virtual Dib DibTexture
        {
            get
            {
                return this.m_dib;
            }
        }

        public Size TextureSize
        {
            get
            {
                return this.m_textureSize;
            }
        }

        public Size LabelSize
        {
            get
            {
                return this.m_labelSize;
            }
            set
            {
                // Comparing first avoids rebuilding the image when the same size is assigned
                // again; the other change-checking setters follow the same pattern.
                if (this.m_labelSize != value)
                {
                    this.m_labelSize = value;
                    this.UpdateImage();
                }
            }
        }

        public string Text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                if (this.m_text != value)
                {
                    this.m_text = value;
                    this.UpdateImage();
                }
            }
        }

        public Color BackColor
        {
            get
            {
                return this.m_backColor;
            }
            set
            {
                if (this.m_backColor != value)
                {
                    this.m_backColor = value;
                    this.UpdateImage();
                }
            }
        }

        public Color TextColor
        {
            get
            {
                return this.m_textColor;
            }
            set
            {
                if (this.m_textColor != value)
                {
                    this.m_textColor = value;
                    this.UpdateImage();
                }
            }
        }

        public int Alpha
        {
            get
            {
                return this.m_alpha;
            }
            set
            {
                // Clamps into 0..255 before comparing, so 300 is stored as 255 and -5 as 0, and a
                // value that clamps to the current alpha causes no update.
                value = Math.Min(value, 255);
                value = Math.Max(value, 0);
                if (this.m_alpha != value)
                {
                    this.m_alpha = value;
                    this.UpdateImage();
                }
            }
        }

        public Font Font
        {
            get
            {
                return this.m_font;
            }
            set
            {
                Font font = this.m_font;
                // While no font is set, any assignment (null included) is stored and triggers
                // UpdateImage; after that, Equals decides whether the value differs.
                if (font == null || !font.Equals(value))
                {
                    this.m_font = value;
                    this.UpdateImage();
                }
            }
        }

        /// <summary>
        /// This setter and the margin and frame setters below store the value without calling
        /// UpdateImage.
        /// </summary>
        public float TextMarginTop
        {
            get
            {
                return this.m_textMarginTop;
            }
            set
            {
                this.m_textMarginTop = value;
            }
        }

        public float TextMarginLeft
        {
            get
            {
                return this.m_textMarginLeft;
            }
            set
            {
                this.m_textMarginLeft = value;
            }
        }

        public Color FrameColor
        {
            get
            {
                return this.m_frameColor;
            }
            set
            {
                this.m_frameColor = value;
            }
        }

        public float FrameWidth
        {
            get
            {
                return this.m_frameWidth;
            }
            set
            {
                this.m_frameWidth = value;
            }
        }

        public bool IsUpdating
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_updating;
            }
        }

        public virtual unsafe void TransferImage(Dib dib)
        {
            this.Activate();
            IntPtr dibBits = dib.DibBits;
            // Writes the dib's pixels from the texture's origin over dib.Width by dib.Height, so
            // the dib must fit inside the texture that Activate just bound.
            Module1.glTexSubImage2D(3553U, 0, 0, 0, dib.Width, dib.Height, 6408U, 5121U, dibBits.ToPointer());
        }

        public virtual void Activate()
        {
            Module1.glBindTexture(3553U, this.m_id);
        }

        public virtual void SetPoint(Point point)
        {
            this.Activate();
            double num = (double)point.X;
            Size textureSize = this.m_textureSize;
            double texCoordX = num / (double)textureSize.Width;
            // Y is measured from the bottom edge: with a 128x64 texture, point (64, 16) gives
            // 64/128 = 0.5 and (64-16)/64 = 0.75.
            int flippedY = this.m_textureSize.Height - point.Y;
            textureSize = this.m_textureSize;
            double texCoordY = (double)flippedY / (double)textureSize.Height;
            Module1.glTexCoord2d(texCoordX, texCoordY);
        }

        public virtual void SetPlugin(ITexturePlugin plugin)
        {
            // The old plugin is told it is detached before the new one is attached. Passing null
            // only detaches, and passing the current plugin detaches and reattaches it.
            ITexturePlugin texturePlugin = this.m_plugin;
            if (texturePlugin != null)
            {
                texturePlugin.Detached(this);
            }
            this.m_plugin = plugin;
            if (plugin != null)
            {
                plugin.Attached(this);
            }
        }

        public void BeginUpdate()
        {
            this.m_updating = true;
        }

        public void EndUpdate()
        {
            // Clears the flag before calling UpdateImage, so IsUpdating reads false during that
            // call.
            this.m_updating = false;
            this.UpdateImage();
        }

        public static Size GetTextureSize(Size imageSize)
        {
            int i;
            int num;
            // Each loop doubles from 1 until it reaches the dimension, giving the smallest power
            // of two not below it: 100x30 becomes 128x32, and a zero or negative dimension becomes
            // 1.
            for (i = 1; i < imageSize.Width; i *= 2)
            {
            }
            for (num = 1; num < imageSize.Height; num *= 2)
            {
            }
            return new Size(i, num);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only explicit disposal releases resources; a call with false does nothing.
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Resources were already released by the call above, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
