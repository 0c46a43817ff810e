/*
 * Holds the OpenGL view, the viewer data and a 512 by 512 texture for the color guide model. If
 * building the texture throws, the constructor's finally runs base disposal. Disposal with
 * disposing true releases the texture and drops both references before the base class cleans up.
 */
using Dip;
using System.Drawing;

namespace MiraTo.D3Viewer.Core.D3Model
{
	partial class ColorGuide : D3ModelBase
	{
		#region Constructor
		// -------------------------------------------------------------------------
		// コンストラクタ

		public ColorGuide(D3ViewOpenGL openGL, D3ViewerData data)
		{
			bool succeeded = false;
			try
			{
				m_openGL = openGL;
				m_data = data;

				Size textureSize = new Size(512, 512);
				m_texture = new TextureOpenGL(textureSize, false);
				succeeded = true;
			}
			finally
			{
				// The succeeded flag is set only after the texture exists, so this runs only when
				// an exception escapes the try block.
				if (!succeeded)
					base.Dispose(true);
			}
		}
		#endregion

		#region Private Method
		// -------------------------------------------------------------------------
		//private	

		private void dispose()
		{
			if (m_texture != null)
			{
				m_texture.Dispose();
				// Nulling the texture keeps a second dispose call from disposing it again.
				m_texture = null;
			}
			m_openGL = null;
			m_data = null;
		}
		#endregion

		#region Dispose
		// -------------------------------------------------------------------------
		// Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					dispose();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}
		#endregion

		#region Member

		D3ViewOpenGL m_openGL;
		D3ViewerData m_data;

		TextureOpenGL m_texture;

		#endregion
	}
}
