/*
 * Builds a triangle buffer for a shape that is drawn only where a mask allows it. The vertex grid
 * is walked twice in the same order. The first pass counts the triangles that pass the mask so
 * that InitializePolygonBuffer can size the buffer. The second pass adds each triangle's three
 * vertices, with normals taken from CreateNormalLineTable at the same grid positions. Both passes
 * must use identical mask tests, or the count and the vertices added will disagree.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	partial class ShapeEx : ShapeBase
	{
		public ShapeEx(D3ViewOpenGL openGL, D3ViewerData data)
			: base(openGL, data)
		{
			// The constructor requires a mask. CreatePolygonVertexBuffer checks again and throws
			// InvalidOperationException if the mask has since become null.
			if (data.ModelData.MaskData == null) throw new ArgumentException("data");
		}

		protected override void CreatePolygonVertexBuffer()
		{
			if (D3ViewerData.ModelData.MaskData == null) throw new InvalidOperationException();
			ShapeVerticesBase Vertices = this.Vertices;
			Point3F[,] normals = CreateNormalLineTable();

			int y, x;
			int Index = 0;
			for (y = 0; y < Vertices.Height - 1; y++)
			{
				for (x = 0; x < Vertices.Width - 1; x++)
				{
					int x1 = x + 1, y1 = y + 1;
					Point sp = Vertices.GetModelPoint(x, y),
						 ex = Vertices.GetModelPoint(x, y1),
						 se = Vertices.GetModelPoint(x1, y),
						 ee = Vertices.GetModelPoint(x1, y1);
					bool sb, eb, seb, eeb;
					sb = D3ViewerData.ModelData.MaskData.GetValue(sp.X, sp.Y);
					eb = D3ViewerData.ModelData.MaskData.GetValue(ex.X, ex.Y);
					seb = D3ViewerData.ModelData.MaskData.GetValue(se.X, se.Y);
					eeb= D3ViewerData.ModelData.MaskData.GetValue(ee.X, ee.Y);
					// Each grid cell splits into two triangles: (x,y),(x+1,y),(x,y+1) and
					// (x+1,y+1),(x,y+1),(x+1,y). A triangle counts only if all three of its
					// corners are set in the mask. For example, if only (x,y) is false, the first
					// triangle is dropped and the second is kept.
					if (sb&&seb&&eb)Index++;
					if (eeb&&eb&&seb ) Index++;
				}
			}
			InitializePolygonBuffer(Index);
			for (y = 0; y < Vertices.Height - 1; y++)
			{
				for (x = 0; x < Vertices.Width - 1; x++)
				{
					int x1 = x + 1, y1 = y + 1;
					Point sp = Vertices.GetModelPoint(x, y),
						 ex = Vertices.GetModelPoint(x, y1),
						 se = Vertices.GetModelPoint(x1, y),
						 ee = Vertices.GetModelPoint(x1, y1);
					Point3F sv = Vertices.GetVertex(x, y),
						 ev = Vertices.GetVertex(x, y1),
						 sev= Vertices.GetVertex(x1, y),
						 eev = Vertices.GetVertex(x1, y1);
					bool sb, eb, seb, eeb;
					sb = D3ViewerData.ModelData.MaskData.GetValue(sp.X, sp.Y);
					eb = D3ViewerData.ModelData.MaskData.GetValue(ex.X, ex.Y);
					seb = D3ViewerData.ModelData.MaskData.GetValue(se.X, se.Y);
					eeb = D3ViewerData.ModelData.MaskData.GetValue(ee.X, ee.Y);
					if (sb && seb && eb){
						// Normals are indexed by grid position, so each vertex gets the normal
						// computed for its own grid point.
						AddTriangleVertex(sp,sv, normals[x,y]);
						AddTriangleVertex(se, sev, normals[x+1, y]);
						AddTriangleVertex(ex, ev, normals[x, y+1]);
					}
					if (eeb && eb && seb){
						AddTriangleVertex(ee, eev, normals[x+1, y+1]);
						AddTriangleVertex(ex, ev, normals[x, y+1]);
						AddTriangleVertex(se, sev, normals[x+1, y]);
					}
				}
			}
		}

	}
}
