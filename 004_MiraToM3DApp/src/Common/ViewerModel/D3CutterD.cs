/*
 * Draws a horizontal cutting plane at a double-precision model height as two PolygonD triangles
 * over a quadrilateral with PointD corners, and finds which corner appears near the mouse on
 * screen. The corners are the ones given to SetVertexes, or the whole model image rectangle when
 * none are set or after ResetVertexes. Color, Alpha, DrawOnXYRange and DrawOnZRange are always
 * written to both triangles and read back from the first. Each Render rebuilds both triangles from
 * the current corners and Height, so changes take effect on the next render.
 */
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using Roi = MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.ViewerModel
{
	/// <summary>
	/// Cutter to Cut D3 Figure.
	/// </summary>
	class D3CutterD : D3ModelBase
	{
		/// <summary>
		/// Pixel tolerance given to MathUtility.IsNear when a projected corner is compared with the
		/// mouse position.
		/// </summary>
		private const int NearDistance = 7;

		/// <summary>
		/// Model Z of the plane; every corner is placed at this height for both picking and
		/// drawing.
		/// </summary>
		double height;
		PolygonD cutter1 = null, cutter2 = null;
		IRenderer renderer = null;
		D3ViewerData data = null;
		PointD[] vertexes = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_renderer"></param>
		public D3CutterD(IRenderer _renderer, D3ViewerData _data)
		{
			renderer = _renderer;
			data = _data;
			this.cutter1 = new PolygonD(_renderer, data);
			this.cutter2 = new PolygonD(_renderer, data);
		}

		/// <summary>
		/// Disposes both triangles and drops the references before base disposal, so the cutter
		/// cannot be used afterwards.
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

		public double Height { get { return height; } set { height = value; } }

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

		public bool DrawOnXYRange
		{
			get { return cutter1.DrawOnXYRange; }
			set { cutter1.DrawOnXYRange = cutter2.DrawOnXYRange = value; }
		}
		public bool DrawOnZRange
		{
			get { return cutter1.DrawOnZRange; }
			set { cutter1.DrawOnZRange = cutter2.DrawOnZRange = value; }
		}

		private PointD[] Vertexes
		{
			get
			{
				if (vertexes == null)
				{
					// With no corners set, the image's corner pixels are used in order around the
					// edge; for an image 200 wide and 100 high these are (0,0), (199,0), (199,99),
					// (0,99). A new array is created on every read.
					return new PointD[] {
						new PointD(0, 0),
						new PointD(data.ModelData.ImageWidth - 1, 0),
						new PointD(data.ModelData.ImageWidth - 1, data.ModelData.ImageHeight - 1),
						new PointD(0, data.ModelData.ImageHeight - 1)
					};
				}
				else
				{
					return vertexes;
				}
			}
		}

		/// <summary>
		/// Each corner at the plane height goes through ModelToD3 with both flags false, is
		/// projected to screen and is checked against the mouse, returning true on the first hit.
		/// </summary>
		public bool IsNearEdge(Point _ptMouse)
		{
			foreach (PointD pt in Vertexes)
			{
				Point3D d3pt = renderer.ModelToD3(new Point3D(pt.X, pt.Y, height),false,false);
				Point ptD2 = renderer.GetD2Position(d3pt);
				if (MathUtility.IsNear(_ptMouse, ptD2, NearDistance))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Projects corners the same way as IsNearEdge and returns the screen point of the first
		/// one near the mouse, or Point.Empty when none qualifies.
		/// </summary>
		public Point GetNearEdge(Point _ptMouse)
		{
			foreach (PointD pt in Vertexes)
			{
				Point3D d3pt = renderer.ModelToD3(new Point3D(pt.X, pt.Y, height),false,false);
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
			PointD[] vertexes = Vertexes;
			// The two triangles 0-1-2 and 0-3-2 share the 0-2 diagonal, which only covers the
			// quadrilateral if the corners are listed around its edge.
			this.cutter1.Points = new Point3D[]{
						new Point3D(vertexes[0].X, vertexes[0].Y, this.Height),
						new Point3D(vertexes[1].X, vertexes[1].Y, this.Height),
						new Point3D(vertexes[2].X, vertexes[2].Y, this.Height)
					};
			this.cutter2.Points = new Point3D[]{
						new Point3D(vertexes[0].X, vertexes[0].Y, this.Height),
						new Point3D(vertexes[3].X, vertexes[3].Y, this.Height),
						new Point3D(vertexes[2].X, vertexes[2].Y, this.Height)
					};

			this.cutter1.Render();
			this.cutter2.Render();
		}

		/// <summary>
		/// Creates the array on the first call and overwrites it afterwards, keeping the arguments
		/// in the perimeter order that Render relies on.
		/// </summary>
		public void SetVertexes(PointD pt1, PointD pt2, PointD pt3, PointD pt4)
		{
			if (vertexes == null)
			{
				vertexes = new PointD[4];
			}
			vertexes[0] = pt1;
			vertexes[1] = pt2;
			vertexes[2] = pt3;
			vertexes[3] = pt4;
		}
		public void ResetVertexes()
		{
			// Clearing the corners returns Vertexes to the full image rectangle.
			vertexes = null;
		}
	}
}
