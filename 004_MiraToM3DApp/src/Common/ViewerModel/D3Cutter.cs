/*
 * Draws a horizontal cutting plane at an integer model height as two triangles over a
 * quadrilateral, and finds which of its corners appear near the mouse on screen. The corners come
 * from SetVertexes or, when none are set or after ResetVertexes, from the full model image
 * rectangle. Color, Alpha and DrawOnModelZ are written to both triangles together and read from
 * the first one. Render rebuilds the triangles from the current corners and Height on every call,
 * so changes show on the next render.
 */
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.D2Model.Roi;
using Roi = MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.ViewerModel
{
	/// <summary>
	/// •`‰æ—pD3ƒLƒƒƒ“ƒo‚ð•\‚·ƒNƒ‰ƒXB
	/// </summary>
	class D3Cutter : D3ModelBase
	{
		/// <summary>
		/// Pixel tolerance passed to MathUtility.IsNear when the mouse is compared with a projected
		/// corner.
		/// </summary>
		private const int NearDistance = 7;

		int height;
		Polygon cutter1 = null, cutter2 = null;
		IRenderer renderer = null;
		D3ViewerData data = null;
		Point[] vertexes = null;

		/// <summary>
		/// ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		/// </summary>
		/// <param name="_renderer"></param>
		public D3Cutter(IRenderer _renderer, D3ViewerData _data)
		{
			renderer = _renderer;
			data = _data;
			this.cutter1 = new Polygon(_renderer, data);
			this.cutter2 = new Polygon(_renderer, data);
		}

		/// <summary>
		/// Disposes both triangles and clears every reference before the base class disposes.
		/// </summary>
		protected override void Dispose(bool p)
		{
			renderer = null;
			data = null;
			this.cutter1.Dispose();
			this.cutter1 = null;
			this.cutter2.Dispose();
			this.cutter2 = null;

			base.Dispose(p);
		}

		public int Height { get { return height; } set { height = value; } }

		public Color Color
		{
			get { return cutter1.Color; }
			set { cutter1.Color = cutter2.Color = value; }
		}

		public double Alpha
		{
			get { return cutter1.Alpha; }
			set { cutter1.Alpha = cutter2.Alpha = value; }
		}
		public bool DrawOnModelZ
		{
			get { return cutter1.DrawOnModelZ; }
			set { cutter1.DrawOnModelZ = cutter2.DrawOnModelZ = value; }
		}

		private Point[] Vertexes
		{
			get
			{
				if (vertexes == null)
				{
					// The default corners are the image's corner pixels in order around the edge,
					// so a 640x480 image gives (0,0), (639,0), (639,479), (0,479); a new array is
					// built on each read.
					return new Point[] {
						new Point(0, 0),
						new Point(data.ModelData.ImageWidth - 1,0),
						new Point(data.ModelData.ImageWidth - 1, data.ModelData.ImageHeight - 1),
						new Point(0, data.ModelData.ImageHeight - 1)
					};
				}
				else
				{
					return vertexes;
				}
			}
		}

		/// <summary>
		/// Each corner is lifted to the plane height, mapped to viewer 3D space, projected to a
		/// screen point and then tested against the mouse; the first match returns true.
		/// </summary>
		public bool IsNearEdge(Point _ptMouse)
		{
			foreach (Point pt in Vertexes)
			{
				Point3D d3pt = renderer.ModelToD3(new Point3(pt.X, pt.Y, height));
				Point ptD2 = renderer.GetD2Position(d3pt);
				if (MathUtility.IsNear(_ptMouse, ptD2, NearDistance))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the same projection as IsNearEdge but returns the screen point of the first nearby
		/// corner in Vertexes order, or Point.Empty (0,0) if none is near.
		/// </summary>
		public Point GetNearEdge(Point _ptMouse)
		{
			foreach (Point pt in Vertexes)
			{
				Point3D d3pt = renderer.ModelToD3(new Point3(pt.X, pt.Y, height));
				Point ptD2 = renderer.GetD2Position(d3pt);
				if (MathUtility.IsNear(_ptMouse, ptD2, NearDistance))
				{
					return ptD2;
				}
			}
			return Point.Empty;
		}

		public override void Render()
		{
			Point[] vertexes = Vertexes;
			// The quadrilateral is split along the diagonal from corner 0 to corner 2, into
			// triangles 0-1-2 and 0-3-2, so the corners must run in order around the edge for the
			// two halves to cover it.
			this.cutter1.Points = new Point3[]{
						new Point3(vertexes[0].X, vertexes[0].Y, this.Height),
						new Point3(vertexes[1].X, vertexes[1].Y, this.Height),
						new Point3(vertexes[2].X, vertexes[2].Y, this.Height)
					};
			this.cutter2.Points = new Point3[]{
						new Point3(vertexes[0].X, vertexes[0].Y, this.Height),
						new Point3(vertexes[3].X, vertexes[3].Y, this.Height),
						new Point3(vertexes[2].X, vertexes[2].Y, this.Height)
					};

			this.cutter1.Render();
			this.cutter2.Render();
		}

		/// <summary>
		/// The stored array is made once and then overwritten in place; the argument order becomes
		/// the perimeter order that Render splits along the 0-2 diagonal.
		/// </summary>
		public void SetVertexes(Point pt1, Point pt2, Point pt3, Point pt4)
		{
			if (vertexes == null)
			{
				vertexes = new Point[4];
			}
			vertexes[0] = pt1;
			vertexes[1] = pt2;
			vertexes[2] = pt3;
			vertexes[3] = pt4;
		}
		public void ResetVertexes()
		{
			// With the array cleared, Vertexes falls back to the full image rectangle.
			vertexes = null;
		}
	}
}
