/*
 * Holds a rectangle ROI and an OpenGL texture sized to match it for a flat figure. Assigning a
 * rectangle recreates the texture only when the size changes, then calls the subclass's
 * SetDibToTexture to fill it. Subclasses also supply the material colour, and Dispose releases the
 * texture.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public abstract partial class D3FlatFigureBase : D3ModelBase
    {
        private IRenderer m_renderer;

        private MiraTo.D2Model.Roi.RectangleRoi m_rectangle;
        private TextureOpenGL m_texture;

        /// <summary>
        /// Drops the renderer and disposes the texture once; a repeated call finds the texture
        /// null.
        /// </summary>
        private void Data()
        {
            this.m_renderer = null;
            TextureOpenGL m_texture;
            if ((m_texture = this.m_texture) != null)
            {
            	this.m_texture.Dispose();
            	this.m_texture = null;
            }
        }
			
        public D3FlatFigureBase()
        {
            // Set only after initialisation succeeds, so a failure makes the finally block dispose
            // the base.
            bool flag = false;
            try
            {
                this.m_rectangle = null;
                this.m_texture = null;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        protected abstract Color GetMaterialColor();

        /// <summary>３次元モデルで表示する筆記情報のビットイメージを指定します。</summary>
        protected abstract void SetDibToTexture();

        public MiraTo.D2Model.Roi.RectangleRoi Rectangle
        {
            get
            {
                return m_rectangle;
            }
            set
            {
                Size fromSizeOfRec;
                // With no previous rectangle, the old size counts as Empty (0x0). The first
                // non-empty rectangle therefore always builds a texture, while a first rectangle
                // of size 0x0 builds none.
                if (m_rectangle == null)
                {
                    fromSizeOfRec = Size.Empty;
                }
				else
                {
                    Rectangle fromBoundsOfRec = m_rectangle.Bounds;
                    fromSizeOfRec = fromBoundsOfRec.Size;
                }
                m_rectangle = value;
                // value must not be null because its Bounds is read.
                Rectangle toBoundsOfRec = value.Bounds;
                Size toSizeOfRec = toBoundsOfRec.Size;
				// A same-size replacement, e.g. a 100x50 rectangle moved elsewhere, keeps the
				// existing texture and does not call SetDibToTexture.
				if (toSizeOfRec != fromSizeOfRec)
                {
                    TextureOpenGL texture;
                    if ((texture = m_texture) != null)
                    {
                    	m_texture.Dispose();
                    	m_texture = null;
                    }
                    Rectangle newBoundsOfRec = m_rectangle.Bounds;
                    Size newSizeOfRec = newBoundsOfRec.Size;
                    // Both the rectangle and the texture are already replaced, so SetDibToTexture
                    // sees the new pair.
                    m_texture = new TextureOpenGL(newSizeOfRec, true);
                    this.SetDibToTexture();
                }
            }
		}

        /// <summary>
        /// Null until a rectangle with a non-empty size has been assigned.
        /// </summary>
        private protected TextureOpenGL Texture
        {
            get
            {
                return m_texture;
            }
        }
			
        /// <summary>３次元モデルの表示エリアを設定します。</summary>
        protected IRenderer Renderer
        {
            // Write-only; Data clears it on disposal.
            set
            {
                m_renderer = value;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Data();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
