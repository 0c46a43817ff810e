/*
 * Renders a shading image into a texture. The wrapped TextureOpenGL is sized from the model's
 * image size and capped by the viewer's maximum texture size. Update binds the texture, has
 * MakeShadeDib draw into the private RGB24 DIB for the given view, then hands that DIB to the
 * texture. The other ITexture members simply forward to the wrapped texture.
 */
using System;
using System.Drawing;

using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    internal partial class MixShadingTexture : ITexture, IDisposable
    {
        D3ViewerData m_data;

        TextureOpenGL m_texture;
        Dib m_dib;

        public MixShadingTexture(D3ViewerData data)
        {
            m_data = data;

            // Alpha is off, so uploads use the BGR format that matches the RGB24 work DIB. That
            // DIB takes the size the texture's own DIB has right after construction.
            m_texture = new TextureOpenGL(data.ModelData.ImageSize, false, data.D3TextureImageMaxSize);
            Size size = m_texture.DibTexture.Size;
            m_dib = new Dib(size, ImageTypes.RGB24);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_texture != null)
                {
                    m_texture.Dispose();
                    m_texture = null;
                }

                if (m_dib != null)
                {
                    m_dib.Dispose();
                    m_dib = null;
                }
                m_data = null;
            }
        }

        #region ITexture メンバ

        public virtual Dib DibTexture
        {
            get { return m_texture.DibTexture; }
        }

        public virtual void Activate()
        {
            m_texture.Activate();
        }

        public virtual void SetPoint(System.Drawing.Point point)
        {
            m_texture.SetPoint(point);
        }

        public void Update(ModelView modelView)
        {
            if (modelView == null)
            {
                // A null view falls back to a default ModelView, so shading is still produced.
                modelView = new ModelView();
            }

            Activate();

            //陰影dibを作る
            MakeShadeDib(modelView);

            // SetImage resizes the work DIB to the texture's buffer size, keeps its own copy,
            // uploads it and notifies the plugin, so m_dib can be reused on the next Update.
            m_texture.SetImage(m_dib);
        }

        public virtual void TransferImage(Dib dib)
        {
            m_texture.TransferImage(dib);
        }

        public virtual void SetPlugin(ITexturePlugin plugin)
        {
            m_texture.SetPlugin(plugin);
        }

        #endregion
        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
