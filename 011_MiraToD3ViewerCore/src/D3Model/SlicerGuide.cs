/*
 * Draws one line segment between two model-image points, raised to a height just above the top of
 * the model, and serves as the guide line of a slicer. The endpoints are stored through clamping
 * setters that read the image size from D3ViewerData, so the data must be present before the
 * endpoints are assigned. Render maps the endpoints to 3D and restores the line width, Z scale and
 * depth mask in finally blocks.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model {
	public class SlicerGuide : D3ModelBase {
		private IRenderer m_openGL;
		private D3ViewerData m_data;
		private int m_x1;
		private int m_y1;
		private int m_x2;
		private int m_y2;
		private Color m_color;
		private float m_width;

		public SlicerGuide(IRenderer openGL, D3ViewerData data) {
			try {
				m_openGL = openGL;
				m_data = data;
				m_x1 = 0;
				m_y1 = 0;
				m_x2 = 0;
				m_y2 = 0;
				m_color = Color.White;
				m_width = 1f;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
			m_data = null;
			m_openGL = null;
		}
		
		public int X1 {
			// Only the upper bound is clamped: with an ImageWidth of 512, a value of 600 is stored
			// as 511, while negative values pass through unchanged.
			set { m_x1 = Math.Min(value, m_data.ModelData.ImageWidth - 1); }
			get { return m_x1; }
		}
		
		public int Y1 {
			set { m_y1 = Math.Min(value, m_data.ModelData.ImageHeight - 1); }
			get { return m_y1; }
		}
		
		public int X2 {
			set { m_x2 = Math.Min(value, m_data.ModelData.ImageWidth - 1); }
			get { return m_x2; }
		}
		
		public int Y2 {
			set { m_y2 = Math.Min(value, m_data.ModelData.ImageHeight - 1); }
			get { return m_y2; }
		}
		
		public Color Color {
			get { return m_color; }
			set { m_color = value; }
		}
		
		public float Width {
			get { return m_width; }
			set { m_width = value; }
		}

		[HandleProcessCorruptedStateExceptions]
		public override void Render() {
			IRenderer openGL = m_openGL;
			D3ViewOpenGL openGLInternal = (D3ViewOpenGL)openGL;

			openGL.SetMaterialColor(m_color);
			Module1.glDisable(0xb50);
			if (m_data.ApplicationData.D3RatioZ != 0)
				Module1.glScaled(1, 1, m_data.ApplicationData.D3RatioZ);
			Module1.glPolygonMode(0x408, 0x1b01);
			Module1.glDisable(0xde1);
			float lineWidth = m_width;
			Module1.glLineWidth(lineWidth);
			try {
				Module1.glDepthMask(0);
				try {
					Module1.glBegin(0x1);	// GL_LINES
					try {
						Point3 start = new Point3(m_x1, m_y1, 0);
						Point3D start3D = m_openGL.ModelToD3(start);
						Point3 point = new Point3(m_x2, m_y2, 0);
						Point3D point2 = m_openGL.ModelToD3(point);
						Point3 zero = new Point3(0, 0, 0);
						Point3D bottom3D = m_openGL.ModelToD3(zero);
						// The top height comes from the last image pixel at model Z 0xffff, plus
						// 10 percent of its absolute value as headroom; a mapped Z of 200 becomes
						// 220, and a mapped Z of -50 becomes -45.
						Point3 last = new Point3(m_data.ModelData.ImageWidth - 1, m_data.ModelData.ImageHeight - 1, 0xffff);
						Point3D top3D = m_openGL.ModelToD3(last);
						double num = Math.Abs(top3D.Z) * 0.1;
						top3D.Z += num;
						// Both endpoints use the raised top Z, so the line lies flat above the
						// model whatever the height of the surface beneath it.
						Module1.glVertex3d(start3D.X, start3D.Y, top3D.Z);
						Module1.glVertex3d(point2.X, point2.Y, top3D.Z);
					}
					finally {
						Module1.glEnd();
					}
				}
				finally {
					Module1.glDepthMask(1);
				}
			}
			finally {
				// The line width is set back to 1 after drawing, so the configured width does not
				// carry over to later lines.
				Module1.glLineWidth(1);
				if (m_data.ApplicationData.D3RatioZ != 0)
					Module1.glScaled(1, 1, (1 / m_data.ApplicationData.D3RatioZ));
				m_openGL.EnableStrictColorLight(false);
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
