/*
 * Draws one translucent filled polygon of PointCount vertices in the 3D view. PolygonBase holds
 * the color, alpha and height ratio, owns the OpenGL state handling in Render, and gets each
 * vertex from the subclass through GetD3Point. Polygon maps Point3 model points with either
 * ModelToD3 or ModelZRangeToD3. PolygonD passes Point3D points to a ModelToD3 overload that takes
 * separate XY-range and Z-range flags. Render changes scaling, blending and the depth mask for the
 * draw and undoes each change in a finally block, so shared renderer state is restored even when a
 * vertex lookup throws.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.ExceptionServices;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model {
	public abstract class PolygonBase : D3ModelBase {
		private IRenderer m_openGL;
		private D3ViewerData m_data;
		private Color m_color;
		private double m_alpha;
		/// <summary>
		/// Factor that Render applies to every vertex Z; the default of 1 leaves heights unchanged.
		/// </summary>
		private double m_ratioOfMovedHeight;

		protected const int PointCount = 3;

		protected PolygonBase(IRenderer openGL, D3ViewerData data) {
			try {
				Debug.Assert(openGL != null);
				Debug.Assert(data != null);
				m_openGL = openGL;
				m_data = data;
				m_color = Color.White;
				m_alpha = 0.5;
				m_ratioOfMovedHeight = 1;
			}
			catch {
				// If initialization throws, the base part is released before the exception is
				// rethrown.
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
			m_openGL = null;
			m_data = null;
		}
		
		public Color Color {
			get { return m_color; }
			set { m_color = value; }
		}
		
		public double Alpha {
			get { return m_alpha; }
			set {
				// Both bounds are inclusive, so 0 and 1 are accepted; a value outside them throws
				// and the previous alpha stays in place.
				if (!(value < 0) && !(value > 1))
					m_alpha = value;
				else
					throw new ArgumentOutOfRangeException();
			}
		}

		public double RatioOfMovedHeight {
			get { return m_ratioOfMovedHeight; }
			set { m_ratioOfMovedHeight = value; }
		}

		protected IRenderer OpenGL {
			get { return m_openGL; }
		}

		protected abstract Point3D GetD3Point(int index);

		/// <summary>
		/// Subclasses decide only how each vertex is mapped through GetD3Point; this method fixes
		/// the color, alpha and GL state around the draw.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public override void Render() {
			int i;
			D3ViewOpenGL openGLInternal = (D3ViewOpenGL)m_openGL;

			Module1.glDisable(0xde1);
			Module1.glDisable(0xb50);
			// The Z scale is applied only for a nonzero ratio, which also keeps the matching 1 /
			// D3RatioZ in the finally block from dividing by zero; with a ratio of 2 the matrix is
			// scaled by 2 here and by 0.5 afterwards, which returns it to its previous scale.
			if (m_data.ApplicationData.D3RatioZ != 0)
				Module1.glScaled(1, 1, m_data.ApplicationData.D3RatioZ);

			// Blending is switched on only when bit 4 of the renderer flags is set, and the
			// finally block tests the same bit before switching it off.
			if ((openGLInternal.Flags & 4u) != 0u) {
				Module1.glEnable(0xbe2);
				Module1.glBlendFunc(0x302 , 0x303);
			}

			Module1.glPolygonMode(0x408, 0x1b02);
			try {
				// Depth writes are off while the translucent polygon is drawn, so it does not hide
				// geometry drawn after it; the mask is set back to 1 in the finally block.
				Module1.glDepthMask(0);
				try {
					Color colorB = m_color;
					Color colorG = m_color;
					Color colorR = m_color;
					double num = m_alpha;
					// Each channel is divided by 255 to fall in the range 0..1, so the default
					// white with alpha 0.5 gives (1, 1, 1, 0.5).
					Module1.glColor4d((double)colorR.R / 255, (double)colorG.G / 255, (double)colorB.B / 255, num);
					Module1.glBegin(0x4);
					try {
						for (i = 0; i < PointCount; i++) {
							Point3D point = GetD3Point(i);
							// Only Z is multiplied by the ratio; a vertex at Z 10 with a ratio of
							// 0.5 is sent at Z 5.
							Module1.glVertex3d(point.X, point.Y, point.Z * m_ratioOfMovedHeight);
						}
					}
					finally {
						// glEnd is in a finally block so the glBegin block is closed even if
						// GetD3Point throws.
						Module1.glEnd();
					}
				}
				finally {
					Module1.glDepthMask(1);
				}
			}
			finally {
				if ((openGLInternal.Flags & 4u) != 0u) {
					Module1.glDisable(0xbe2);
				}
				if (m_data.ApplicationData.D3RatioZ != 0)
					Module1.glScaled(1, 1, (1 / m_data.ApplicationData.D3RatioZ));
				Module1.glEnable(0xb50);
			}
		}

		/// <summary>
		/// On the disposing path the references are dropped first, and base.Dispose(true) runs in a
		/// finally block so it still happens if that step throws; the finalizer path only calls
		/// base.Dispose(false).
		/// </summary>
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
	
	public class Polygon : PolygonBase {
		private Point3[] m_points;
		private bool m_drawOnModelZ;
		
		public Polygon(IRenderer openGL, D3ViewerData data) : base(openGL, data) {
			try {
				m_points = new Point3[PointCount];
				m_drawOnModelZ = true;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
		}

		/// <summary>
		/// The getter returns the stored array itself, so callers can change vertices in place; the
		/// length check in the setter is a Debug.Assert and does nothing in release builds.
		/// </summary>
		public Point3[] Points {
			get { return m_points; }
			set {
				Debug.Assert(value.Length == PointCount);
				m_points = value;
			}
		}
		
		public bool DrawOnModelZ {
			get { return m_drawOnModelZ; }
			set { m_drawOnModelZ = value; }
		}

		/// <summary>
		/// The point is copied into a new Point3 before mapping; DrawOnModelZ, which is true by
		/// default, selects ModelToD3, and otherwise ModelZRangeToD3 is used.
		/// </summary>
		protected override Point3D GetD3Point(int index) {
			Point3 point = new Point3(m_points[index].X, m_points[index].Y, m_points[index].Z);
			Point3D result = new Point3D();
			if (m_drawOnModelZ) {
				result = this.OpenGL.ModelToD3(point);
			}
			else {
				result = this.OpenGL.ModelZRangeToD3(point);
			}
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
				}
				finally {
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}
	}

	public class PolygonD : PolygonBase {
		private Point3D[] m_points;
		private bool m_drawOnXYRange;
		private bool m_drawOnZRange;

		public PolygonD(IRenderer openGL, D3ViewerData data) : base(openGL, data) {
			try {
				m_points = new Point3D[PointCount];
				m_drawOnXYRange = true;
				m_drawOnZRange = true;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
		}

		/// <summary>
		/// As with Polygon, the array itself is shared with callers, and the length check runs in
		/// debug builds only.
		/// </summary>
		public Point3D[] Points {
			get { return m_points; }
			set {
				Debug.Assert(value.Length == PointCount);
				m_points = value;
			}
		}
		
		public bool DrawOnXYRange {
			get { return m_drawOnXYRange; }
			set { m_drawOnXYRange = value; }
		}

		public bool DrawOnZRange {
			get { return m_drawOnZRange; }
			set { m_drawOnZRange = value; }
		}

		/// <summary>
		/// Both range flags default to true and go straight to the renderer's three-argument
		/// ModelToD3 overload.
		/// </summary>
		protected override Point3D GetD3Point(int index) {
			Point3D point3D = new Point3D(m_points[index].X, m_points[index].Y, m_points[index].Z);

			bool drawOnZRange = m_drawOnZRange;
			bool drawOnXYRange = m_drawOnXYRange;
			return this.OpenGL.ModelToD3(point3D, drawOnXYRange, drawOnZRange);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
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
