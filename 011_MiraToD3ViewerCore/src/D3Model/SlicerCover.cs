using System;
using System.Runtime.ExceptionServices;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model {
	/// <summary>
	/// An invisible lid over the whole image at the raised top height that SlicerXY and SlicerGuide
	/// use. It is drawn fully transparent but writes depth, so while it is enabled a depth read under the mouse
	/// (GetD3Position, GetD3PositionS) lands on the plane where the profile line is drawn and
	/// grabbed, not on the surface below it. The picture itself is left unchanged.
	/// </summary>
	public class SlicerCover : D3ModelBase {
		private IRenderer m_openGL;
		private D3ViewerData m_data;

		public SlicerCover(IRenderer openGL, D3ViewerData data) {
			m_openGL = openGL;
			m_data = data;
		}

		private void Dispose() {
			m_openGL = null;
			m_data = null;
		}

		[HandleProcessCorruptedStateExceptions]
		public override void Render() {
			Module1.glDisable(0xde1);	// GL_TEXTURE_2D
			Module1.glDisable(0xb50);	// GL_LIGHTING
			if (m_data.ApplicationData.D3RatioZ != 0)
				Module1.glScaled(1, 1, m_data.ApplicationData.D3RatioZ);
			Module1.glEnable(0xbe2);	// GL_BLEND
			Module1.glBlendFunc(0x302, 0x303);	// GL_SRC_ALPHA, GL_ONE_MINUS_SRC_ALPHA
			Module1.glPolygonMode(0x408, 0x1b02);	// GL_FRONT_AND_BACK, GL_FILL
			try {
				Module1.glColor4d(0, 0, 0, 0);
				Module1.glBegin(0x7);	// GL_QUADS
				try {
					Point3D first = m_openGL.ModelToD3(new Point3(0, 0, 0));
					Point3 lastModel = new Point3(m_data.ModelData.ImageWidth - 1, m_data.ModelData.ImageHeight - 1, 0xffff);
					Point3D last = m_openGL.ModelToD3(lastModel);
					// The same raised top as SlicerXY and SlicerGuide: 10% of its absolute value above it.
					double z = last.Z + Math.Abs(last.Z) * 0.1;
					Module1.glVertex3d(first.X, first.Y, z);
					Module1.glVertex3d(last.X, first.Y, z);
					Module1.glVertex3d(last.X, last.Y, z);
					Module1.glVertex3d(first.X, last.Y, z);
				}
				finally {
					Module1.glEnd();
				}
			}
			finally {
				Module1.glDisable(0xbe2);
				if (m_data.ApplicationData.D3RatioZ != 0)
					Module1.glScaled(1, 1, (1 / m_data.ApplicationData.D3RatioZ));
				Module1.glEnable(0xb50);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
					Dispose();
				}
				finally {
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}
	}
}
