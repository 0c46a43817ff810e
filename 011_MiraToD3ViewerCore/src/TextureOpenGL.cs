/*
 * Owns an OpenGL 2D texture, named by m_id, together with a DIB copy of its contents. SetImage
 * resizes an incoming DIB to the buffer size, keeps it, uploads it with glTexSubImage2D and
 * notifies any attached plugin. SetPoint emits a texture coordinate for a point given in image
 * pixels. Each operation binds the texture first, so calls need a current OpenGL context.
 */
using System;
using System.Drawing;

using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    internal partial class TextureOpenGL : ITexture, IDisposable
    {
        uint m_id;

        /// <summary>
        /// m_size is the coordinate space SetPoint divides by, and m_bufferSize is the size
        /// SetImage resizes incoming images to.
        /// </summary>
        Size m_size;
        Size m_bufferSize;
        Dib m_dib;

        ITexturePlugin m_plugin;
        bool m_useAlpha;

        public TextureOpenGL(Size imageSize, bool useAlphaValue, int maxTextureSize)
        {
            Initialize(imageSize, useAlphaValue, maxTextureSize);
        }

        public TextureOpenGL(Size size, bool useAlphaValue)
        {
            Initialize(size, useAlphaValue, 0);
        }


        #region ITexture メンバ

        public virtual Dib DibTexture
        {
            get { return m_dib;  }
        }

        public void SetImage(Dib dib)
        {
            this.Activate();

            // The previous copy is disposed before being replaced. The caller's dib isn't disposed
            // here.
            if(m_dib != null) {
                m_dib.Dispose();
            }

            m_dib = D3Utility.Resize(dib, this.m_bufferSize);

            this.TransferImage(m_dib);

            if(m_plugin != null) {
                m_plugin.OnSetImage();
            }
        }

        public virtual void TransferImage(Dib dib)
        {
            this.Activate();
            // The format follows the alpha choice made at construction; a 24-bit DIB holds its
            // pixels blue, green, red.
            int format = m_useAlpha ? OpenGL.GL_RGBA : OpenGL.GL_BGR_EXT;

            unsafe
            {
                // Writes from the texture origin using the DIB's own width and height. SetImage
                // first resizes to m_bufferSize, so callers that use TransferImage directly must
                // pass a DIB that fits.
                OpenGL.glTexSubImage2D(OpenGL.GL_TEXTURE_2D, 0, 0, 0, dib.Width, dib.Height, format, OpenGL.GL_UNSIGNED_BYTE, dib.DibBits.ToPointer());
            }
        }

        public virtual void Activate()
        {
            OpenGL.glBindTexture(OpenGL.GL_TEXTURE_2D, m_id);
        }

        public virtual void SetPoint(Point point)
        {
            Activate();

            //マップ座標を算出する
            double x = point.X;
            // Normalises to 0..1 and flips the vertical axis. With a size of 400×200, the point
            // (100, 50) maps to (0.25, 0.75).
            double posX = x / m_size.Width;

           double y = m_size.Height - point.Y;
            double posY = y / m_size.Height;

            //座標を設定する
            OpenGL.glTexCoord2d(posX, posY);
        }

        public virtual void SetPlugin(ITexturePlugin plugin)
        {
            // The old plugin is detached before the new one is attached, and passing null only
            // detaches.
            if(m_plugin != null) {
                m_plugin.Detached(this);
            }

            m_plugin = plugin;

            if(plugin != null) {
                plugin.Attached(this);
            }
        }

        #endregion

        /// <summary>
        /// Each dimension is passed through GetSize independently against the same maximum.
        /// </summary>
        private static Size GetTextureSize(Size imageSize, int maxSize)
        {
            Size size;
            int x = GetSize(imageSize.Width, maxSize);
            int y = GetSize(imageSize.Height, maxSize);
            size = new Size(x, y);
            return size;
        }

        protected virtual void Dispose(bool disposing)
        {
            if(disposing) {
                ReleaseResources();
            }
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
