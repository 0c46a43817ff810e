/*
 * Draws a vertical translucent slicing plane between two model-image points, and groups such a
 * plane with lists of orthogonal slicers and cutters. SlicerXY renders a quad along the Start–End
 * segment, from the model's base height up to just above its top. When its SlicerGuide is enabled,
 * it then copies the same endpoints into the guide and renders it as a line over the plane. While
 * UseSameColorForGuide is true, the slicer's color is copied into the guide, so both share one
 * color until that link is switched off. OrthgonalSlicerSet owns a base SlicerXY plus the two
 * lists. The two internal classes hold a slicer's segment and intersection point, and a prepared
 * square to draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core.D3Model {
	public class SlicerXY : D3ModelBase {
		private IRenderer m_openGL;
		private D3ViewerData m_data;
		private Point m_ptStart;
		private Point m_ptEnd;
		private Color m_color;
		private double m_alpha;
		private SlicerGuide m_guide;
		private bool m_useSameColorForGuide;

		public SlicerXY(IRenderer openGL, D3ViewerData data) {
			try {
				m_openGL = openGL;
				m_data = data;
				m_ptStart = Point.Empty;
				m_ptEnd = Point.Empty;
				m_color = Color.White;
				m_alpha = 0.5;
				// The guide uses this slicer's renderer and data and starts with the slicer's
				// white color, which matches the same-color link set just below.
				SlicerGuide sg = new SlicerGuide(openGL, data);
				m_guide = sg;
				Color color = m_color;
				sg.Color = color;
				m_useSameColorForGuide = true;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
			m_openGL = null;
			m_data = null;
			m_guide = null;
		}
		
		public Point Start{
			set { m_ptStart = value; }
			get { return m_ptStart; }
		}
		
		public Point End {
			set { m_ptEnd = value; }
			get { return m_ptEnd; }
		}
		
		public Color Color {
			get { return m_color; }
			set {
				m_color = value;
				// While the link is on, every color change is copied into the guide as well.
				if (m_useSameColorForGuide)
					m_guide.Color = m_color;
			}
		}
		
		public double Alpha {
			get { return m_alpha; }
			set {
				if (!(value < 0) && !(value > 1))
					m_alpha = value;
				else
					throw new ArgumentOutOfRangeException();
			}
		}

		public bool DrawGuide {
			get { return m_guide.Enabled; }
			set { m_guide.Enabled = value; }
		}
		
		public bool UseSameColorForGuide {
			set {
				m_useSameColorForGuide = value;
				// Turning the link back on copies the current slicer color at once, so the guide
				// does not keep an older color of its own.
				if (value) {
					Color color = m_color;
					m_guide.Color = color;
				}
			}
			get { return m_useSameColorForGuide; }
		}

		public Color GuideColor {
			get { return m_guide.Color; }
			set {
				// The value is dropped while the guide follows the slicer color, so
				// UseSameColorForGuide must be switched off first.
				if(!m_useSameColorForGuide)
					m_guide.Color = value;
			}
		}
		
		public float GuideWidth {
			get { return m_guide.Width; }
			set { m_guide.Width = value; }
		}

		public Point3D StartTop3D {
			get {
				Point point = m_ptStart;
				Point start = m_ptStart;
				// The top point uses model Z 0xffff and then adds 10 percent of the mapped
				// absolute Z, the same headroom rule Render uses; a mapped Z of 200 is returned as
				// 220.
				Point3 modelPoint = new Point3(start.X, point.Y, 0xffff);
				Point3D result = m_openGL.ModelToD3(modelPoint);
				double num = Math.Abs(result.Z) * 0.1;
				result.Z += num;
				return result;
			}
		}

		public Point3D EndTop3D {
			get {
				Point point = m_ptEnd;
				Point end = m_ptEnd;
				Point3 modelPoint = new Point3(end.X, point.Y, 0xffff);
				Point3D result = m_openGL.ModelToD3(modelPoint);
				double num = Math.Abs(result.Z) * 0.1;
				result.Z += num;
				return result;
			}
		}

		public Point3D StartBottom3D {
			get {
				Point pointY = m_ptStart;
				Point pointX = m_ptStart;
				// Bottom points map the same X and Y at model Z 0 and get no headroom.
				Point3 modelPoint = new Point3(pointX.X, pointY.Y, 0);
				return m_openGL.ModelToD3(modelPoint);
			}
		}

		public Point3D EndBottom3D {
			get {
				Point pointY = m_ptEnd;
				Point pointX = m_ptEnd;
				Point3 modelPoint = new Point3(pointX.X, pointY.Y, 0);
				return m_openGL.ModelToD3(modelPoint);
			}
		}
		
		[HandleProcessCorruptedStateExceptions]
		public override void Render() {
			D3ViewOpenGL openGLInternal = (D3ViewOpenGL)m_openGL;
			Module1.glDisable(0xde1);//GL_TEXTURE_2D
			Module1.glDisable(0xb50);//GL_LIGHTING

			// As in PolygonBase, the Z scale is applied only for a nonzero ratio and is undone
			// with its inverse in the finally block.
			if (m_data.ApplicationData.D3RatioZ != 0)
				Module1.glScaled(1, 1, m_data.ApplicationData.D3RatioZ);
			if ((openGLInternal.Flags & 4u) != 0u)
			{
				Module1.glEnable(0xbe2);//GL_BLEND
				Module1.glBlendFunc(0x302, 0x303);//(GL_SRC_ALPHA, GL_ONE_MINUS_SRC_ALPHA)
			}
			Module1.glPolygonMode(0x408, 0x1b02);//GL_FILL
			try {
				Module1.glDepthMask(0);
				try {
					Color colorB = m_color;
					Color colorG = m_color;
					Color colorR = m_color;
					double num = m_alpha;
					Module1.glColor4d((double)colorR.R / 255, (double)colorG.G / 255, (double)colorB.B / 255, num);
					Module1.glBegin(0x7);    // GL_QUADS
					try {
						Point ptStartY = m_ptStart;
						Point ptStartX = m_ptStart;
						Point3 ptStart = new Point3(ptStartX.X, ptStartY.Y, 0);
						Point3D start3D = m_openGL.ModelToD3(ptStart);
						Point ptEndY = m_ptEnd;
						Point ptEndX = m_ptEnd;
						Point3 ptEnd = new Point3(ptEndX.X, ptEndY.Y, 0);
						Point3D end3D = m_openGL.ModelToD3(ptEnd);
						Point3 zero = new Point3(0, 0, 0);
						// The bottom Z comes from the model origin at Z 0, and the top Z from the
						// last image pixel at Z 0xffff plus 10 percent, so the plane spans the
						// same height band wherever Start and End lie.
						Point3D bottom3D = m_openGL.ModelToD3(zero);
						Point3 last = new Point3(m_data.ModelData.ImageWidth - 1, m_data.ModelData.ImageHeight - 1, 0xffff);
						Point3D top3D = m_openGL.ModelToD3(last);
						double headroom = Math.Abs(top3D.Z) * 0.1;
						top3D.Z += headroom;
						// The order start-bottom, start-top, end-top, end-bottom goes around the
						// rectangle without crossing; if Start equals End the quad has no area and
						// nothing visible is filled.
						Module1.glVertex3d(start3D.X, start3D.Y, bottom3D.Z);
						Module1.glVertex3d(start3D.X, start3D.Y, top3D.Z);
						Module1.glVertex3d(end3D.X, end3D.Y, top3D.Z);
						Module1.glVertex3d(end3D.X, end3D.Y, bottom3D.Z);
					}
					finally
					{
						Module1.glEnd();
					}
				}
				finally
				{
					Module1.glDepthMask(1);
				}
			}
			finally
			{
				if ((openGLInternal.Flags & 4u) != 0u) {//restore previous status
					Module1.glDisable(0xbe2);//GL_BLEND
				}
				if (m_data.ApplicationData.D3RatioZ != 0)
					Module1.glScaled(1, 1, (1 / m_data.ApplicationData.D3RatioZ));
				Module1.glEnable(0xb50);
			}
			// The guide is drawn after this slicer's GL state has been restored, outside its try
			// blocks. Its endpoints are refreshed on every render and pass through the guide's
			// clamping setters, so a Start beyond the image width is drawn unclamped in the quad
			// but clamped in the guide.
			if(m_guide.Enabled) {
				m_guide.X1 = m_ptStart.X;
				m_guide.Y1 = m_ptStart.Y;
				m_guide.X2 = m_ptEnd.X;
				m_guide.Y2 = m_ptEnd.Y;
				m_guide.Render ();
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

	public partial class OrthgonalSlicerSet : D3ModelBase {
		private IRenderer m_openGL;
		private D3ViewerData m_data;
		private SlicerXY m_baseSlicer;
		private List<OrthgonalSlicerXY> m_orthgonalSlicers;
		private List<OrthgonalCutter> m_orthgonalCutters;
		private int m_orthgonalLength;
		
		public OrthgonalSlicerSet(IRenderer openGL, D3ViewerData data) {
			try {
				m_openGL = openGL;
				m_data = data;
				m_baseSlicer = new SlicerXY(openGL, data);
				m_orthgonalSlicers = new List<OrthgonalSlicerXY>();
				m_orthgonalCutters = new List<OrthgonalCutter>();
				m_orthgonalLength = 100;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
			m_openGL = null;
			m_data = null;
			m_baseSlicer = null;
			m_orthgonalSlicers = null;
			m_orthgonalCutters = null;
		}
		
		public SlicerXY BaseSlicer {
			get { return m_baseSlicer; }
		}
		
		public int OrthgonalLength {
			get { return m_orthgonalLength; }
			set { m_orthgonalLength = value; }
		}
		
		/// <summary>
		/// The list itself is returned, so callers add and remove slicers directly on it; the
		/// cutters list below works the same way.
		/// </summary>
		public List<OrthgonalSlicerXY> OrthgonalSlicers {
			get { return m_orthgonalSlicers; }
		}

		public List<OrthgonalCutter> OrthgonalCutters {
			get { return m_orthgonalCutters; }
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

/// <summary>
/// Public holder that links an OrthgonalSlicerXY to a line segment and an intersection point; its
/// fields are set by whoever creates it.
/// </summary>
internal class OrthgonalSlicerXYSegment {
	public LineRoiD Segment;
	public PointD Intersect;
	public OrthgonalSlicerXY Slicer;
}

/// <summary>
/// Data for one quad to draw: the slicer id, color and alpha, four vertices, an optional guide line
/// with its color and width, and four ZDepth values.
/// </summary>
internal class D3Square {
	public int SlicerId;
	public Color Color;
	public double Alpha;
	public Point3D[] Verteces;
	public Point3D[] Guide;
	public Color GuideColor;
	public float GuideWidth;
	public double[] ZDepth;
	
	public D3Square()
    {
		// Verteces always has four slots, Guide stays null until a guide line is assigned, and
		// every ZDepth entry starts at double.MaxValue.
		Verteces = new Point3D[4];
		Guide = null;
		ZDepth = new double[4];
        for (int i = 0; i < ZDepth.Length; i++)
        {
            ZDepth[i] = double.MaxValue;
        }
	}
}
