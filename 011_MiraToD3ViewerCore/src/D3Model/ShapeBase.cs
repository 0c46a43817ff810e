/*
 * Keeps unmanaged vertex, normal, color and texture-coordinate arrays for a 3D shape and draws
 * them with OpenGL client-side arrays. RecreateBuffer calls the subclass's
 * CreatePolygonVertexBuffer and then CreateLineVertexBuffer, which size the arrays through
 * InitializePolygonBuffer or InitializeLineBuffer and raise the fill counts through the Begin/End
 * multi-thread pairs. Render chooses a texture and then draws either the triangle arrays or the
 * line arrays, depending on the display mode in the viewer data. CreateNormalLineTable builds
 * per-vertex normals over the vertex grid, with heights scaled by D3RatioZ. Disposing frees all
 * six native arrays and drops the OpenGL and data references.
 */
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.Utility;
using MiraTo.D3Viewer.Core.D3Model;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Runtime.ExceptionServices;
namespace MiraTo.D3Viewer.Core.D3Model
{
	/// <summary>
	/// Base class of the shapes drawn in the 3D view.
	/// </summary>
	internal abstract partial class ShapeBase : D3ModelBase
	{
		/// <summary>
		/// Supplies the vertex grid and the texture and lighting switches; ReleaseResources sets it
		/// to null, so Vertices, Render and CreateNormalLineTable need it set.
		/// </summary>
		private D3ViewOpenGL m_openGL;
		private D3ViewerData m_data;
		/// <summary>
		/// Number of triangle vertices that DrawPolygon passes to glDrawArrays.
		/// InitializePolygonBuffer resets it to zero and EndMultiThAddTriangleVertex adds to it.
		/// </summary>
		private int m_vertexCount;
		/// <summary>
		/// Three floats per vertex; m_normals uses the same layout, m_colors has three bytes per
		/// vertex and m_texCoords has two floats per vertex.
		/// </summary>
		private unsafe float* m_polygonVertices;
		private unsafe float* m_normals;
		private unsafe byte* m_colors;
		private unsafe float* m_texCoords;
		/// <summary>
		/// Number of line vertices drawn by DrawWireframe. Each line takes two vertices, stored as
		/// three floats of position and three bytes of color.
		/// </summary>
		private int m_lineVertexCount;
		private unsafe float* m_lineVertices;
		private unsafe byte* m_lineColors;
		/// <summary>
		/// Set by BeginMultiThAddTriangleVertex. EndMultiThAddTriangleVertex adds to m_vertexCount
		/// only while this flag is set.
		/// </summary>
		private bool m_multiThAddTriangleVertex;
		private bool m_multiThAddLineVertex;
		
		
		/// <summary>
		/// Creates the polygon vertex buffer.
		/// </summary>
		protected abstract void CreatePolygonVertexBuffer();
		/// <summary>
		/// Creates the line vertex buffer.
		/// </summary>
		protected abstract void CreateLineVertexBuffer();
		
		
		/// <summary>
		/// Frees the native arrays before clearing the references, so nothing is left allocated
		/// once the object is disposed.
		/// </summary>
		private void ReleaseResources()
		{
			FreeMemory();
			m_openGL = null;
			m_data = null;
		}
		/// <summary>
		/// Viewer data.
		/// </summary>
		protected D3ViewerData D3ViewerData
		{
			get { return m_data; }
		}
		/// <summary>
		/// Vertex data.
		/// </summary>
		protected ShapeVerticesBase Vertices
		{
			get { return m_openGL.Vertices; }
		}
		/// <summary>
		/// Renders the shape.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public override void Render()
		{
			// Applying glScaled(1, 1, -1) a second time in the finally block gives a net scale of
			// (-1)·(-1) = 1, which restores the matrix even if drawing throws.
			if (m_data.ApplicationData.InvertZ)
			{
				Module1.glScaled(1d, 1d, -1d);
			}
			try
			{
				// In wireframe mode no texture is selected, and DrawWireframe disables texturing
				// itself.
				if (m_data.ApplicationData.D3DispMode != DisplayMethods.WireFrame)
				{
					if (m_data.ApplicationData.MixShadingData.Enabled)
					{
						m_openGL.SelectTexture(RenderingTextureType.MixShading);
					}
					else
					{
						m_openGL.SelectTexture(RenderingTextureType.D3);
					}
				}
				// The textured modes, Surface, FillFrame and Hide all use the triangle buffers; only
				// WireFrame uses the line buffers.
				switch (m_data.ApplicationData.D3DispMode)
				{
					case DisplayMethods.Texture:
					case DisplayMethods.Brightness:
					case DisplayMethods.TextureSurfaceBlend:
					case DisplayMethods.Surface:
					case DisplayMethods.FillFrame:
					case DisplayMethods.Hide:
						DrawPolygon();
						break;
					case DisplayMethods.WireFrame:
						DrawWireframe();
						break;
				}
				// Strict color lighting ends up on only when the Z ratio is exactly zero.
				// DrawWireframe has already switched it back off by this point.
				m_openGL.EnableStrictColorLight(false);
				if (m_data.ApplicationData.D3RatioZ == 0.0)
				{
					m_openGL.EnableStrictColorLight(true);
				}
			}
			finally
			{
				if (m_data.ApplicationData.InvertZ)
				{
					Module1.glScaled(1d, 1d, -1d);
				}
			}
		}
		/// <summary>
		/// Recreates the vertex buffers.
		/// </summary>
		public void RecreateBuffer()
		{
			CreatePolygonVertexBuffer();
			CreateLineVertexBuffer();
		}
		/// <summary>
		/// Creates the table of vertex normals.
		/// </summary>
		/// <returns>Normal table.</returns>
		protected Point3F[, ] CreateNormalLineTable()
		{
			// Fills table[i, j] for i in 0..Width-1 and j in 0..Height-1. Interior points, the
			// four edges and the four corners are handled in separate passes. Every neighbour Z is
			// scaled by D3RatioZ first, so a ratio of 2 turns Z = 3 into 6 before the face normals
			// are taken.
			ShapeVerticesBase vertices = m_openGL.Vertices;
			double ratio_z = m_data.ApplicationData.D3RatioZ;
			Point3F[, ] table = new Point3F[vertices.Width, vertices.Height];
			// Interior pass: with Width 4, y runs over 1 and 2. Here y + 1 - 2 is y - 1, so the
			// four neighbours are up, left, right and down. The normals of the four triangles
			// around c are summed and then normalized.
			for (int y = 1; y <= vertices.Width - 2; y++)
			{
				for (int x = 1; x <= vertices.Height - 2; x++)
				{
					Point3F a = vertices.GetVertex(y + 1 - 2, x);
					Point3F b = vertices.GetVertex(y, x + 1 - 2);
					Point3F c = vertices.GetVertex(y, x);
					Point3F d = vertices.GetVertex(y, x + 1);
					Point3F e = vertices.GetVertex(y + 1, x);
					a.Z = (float)(a.Z * ratio_z);
					b.Z = (float)(b.Z * ratio_z);
					c.Z = (float)(c.Z * ratio_z);
					d.Z = (float)(d.Z * ratio_z);
					e.Z = (float)(e.Z * ratio_z);
					Point3F n1 = D3Utility.GetNormal(c, a, b);
					n1 += D3Utility.GetNormal(c, d, a);
					n1 += D3Utility.GetNormal(c, b, e);
					n1 += D3Utility.GetNormal(c, e, d);
					n1.Normalize();
					table[y, x] = n1;
				}
			}
			// Edge j = 0: only two triangles touch each point, built from the neighbours i - 1, i
			// + 1 and the inner point j = 1.
			for (int x = 1; x <= vertices.Width - 2; x++)
			{
				int y = x + 1;
				Point3F a = vertices.GetVertex(y - 2, 0);
				Point3F b = vertices.GetVertex(x, 0);
				Point3F c = vertices.GetVertex(x, 1);
				Point3F d = vertices.GetVertex(y, 0);
				a.Z = (float)(a.Z * ratio_z);
				b.Z = (float)(b.Z * ratio_z);
				c.Z = (float)(c.Z * ratio_z);
				d.Z = (float)(d.Z * ratio_z);
				Point3F n1 = D3Utility.GetNormal(b, c, a);
				n1 += D3Utility.GetNormal(b, d, c);
				n1.Normalize();
				table[x, 0] = n1;
			}
			// Edge j = Height-1: pairs the point with i - 1, i + 1 and the inner neighbour at j =
			// Height-2.
			int m = (vertices.Height - 1);
			for (int k = 1; k <= vertices.Width - 2; k++)
			{
				int i = k + 1;
				Point3F a = vertices.GetVertex(i - 2, m);
				Point3F b = vertices.GetVertex(k, m - 1);
				Point3F c = vertices.GetVertex(k, m);
				Point3F d = vertices.GetVertex(i, m);
				a.Z = (float)(a.Z * ratio_z);
				b.Z = (float)(b.Z * ratio_z);
				c.Z = (float)(c.Z * ratio_z);
				d.Z = (float)(d.Z * ratio_z);
				Point3F n2 = D3Utility.GetNormal(c, a, b);
				n2 += D3Utility.GetNormal(c, b, d);
				n2.Normalize();
				table[k, m] = n2;
			}
			// Edge i = 0: pairs each point with j - 1, j + 1 and the inner neighbour at i = 1.
			for (int g = 1; g <= vertices.Height - 2; g++)
			{
				int h = g + 1;
				Point3F a = vertices.GetVertex(0, h - 2);
				Point3F b = vertices.GetVertex(0, g);
				Point3F c = vertices.GetVertex(0, h);
				Point3F d = vertices.GetVertex(1, g);
				a.Z = (float)(a.Z * ratio_z);
				b.Z = (float)(b.Z * ratio_z);
				c.Z = (float)(c.Z * ratio_z);
				d.Z = (float)(d.Z * ratio_z);
				Point3F n1 = D3Utility.GetNormal(b, a, d);
				n1 += D3Utility.GetNormal(b, d, c);
				n1.Normalize();
				table[0, g] = n1;
			}
			// Edge i = Width-1: q is the inner row Width-2, and f + 1 - 2 is f - 1.
			int y1 = vertices.Width - 1;
			for (int f = 1; f <= vertices.Height - 2; f++)
			{
				int q = y1 - 1;
				Point3F a = vertices.GetVertex(q, f);
				Point3F b = vertices.GetVertex(y1, f + 1 - 2);
				Point3F c = vertices.GetVertex(y1, f);
				Point3F d = vertices.GetVertex(y1, f + 1);
				a.Z = (float)(a.Z * ratio_z);
				b.Z = (float)(b.Z * ratio_z);
				c.Z = (float)(c.Z * ratio_z);
				d.Z = (float)(d.Z * ratio_z);
				Point3F n4 = D3Utility.GetNormal(c, a, b);
				n4 += D3Utility.GetNormal(c, d, a);
				n4.Normalize();
				table[y1, f] = n4;
			}
			// Corners get a single triangle each, built from the two adjacent grid points. These
			// steps read index 1 and index Width-2 or Height-2, so the grid needs at least two
			// points in each direction.
			Point3F p00 = vertices.GetVertex(0, 0);
			Point3F p01 = vertices.GetVertex(0, 1);
			Point3F p10 = vertices.GetVertex(1, 0);
			p00.Z = (float)(p00.Z * ratio_z);
			p01.Z = (float)(p01.Z * ratio_z);
			p10.Z = (float)(p10.Z * ratio_z);
			Point3F n00 = D3Utility.GetNormal(p00, p10, p01);
			n00.Normalize();
			table[0, 0] = n00;
			int col003 = vertices.Height - 1;
			Point3F p003 = vertices.GetVertex(0, col003 - 1);
			Point3F p03 = vertices.GetVertex(0, col003);
			Point3F p13 = vertices.GetVertex(1, col003);
			p003.Z = (float)(p003.Z * ratio_z);
			p03.Z = (float)(p03.Z * ratio_z);
			p13.Z = (float)(p13.Z * ratio_z);
			Point3F n03 = D3Utility.GetNormal(p03, p003, p13);
			n03.Normalize();
			table[0, col003] = n03;
			int col30 = vertices.Width - 1;
			Point3F p30 = vertices.GetVertex(col30 - 1, 0);
			Point3F p31 = vertices.GetVertex(col30, 0);
			Point3F p33 = vertices.GetVertex(col30, 1);
			p30.Z = (float)(p30.Z * ratio_z);
			p31.Z = (float)(p31.Z * ratio_z);
			p33.Z = (float)(p33.Z * ratio_z);
			Point3F n30 = D3Utility.GetNormal(p31, p33, p30);
			n30.Normalize();
			table[col30, 0] = n30;
			int row = vertices.Width - 1;
			int col = vertices.Height - 1;
			Point3F p303 = vertices.GetVertex(row - 1, col);
			Point3F p32 = vertices.GetVertex(row, col - 1);
			Point3F p333 = vertices.GetVertex(row, col);
			p303.Z = (float)(p303.Z * ratio_z);
			p32.Z = (float)(p32.Z * ratio_z);
			p333.Z = (float)(p333.Z * ratio_z);
			Point3F n33 = D3Utility.GetNormal(p333, p303, p32);
			n33.Normalize();
			table[row, col] = n33;
			return table;
		}
		/// <summary>
		/// Allocates the polygon vertex, normal, color and texture coordinate arrays.
		/// </summary>
		/// <param name="triangleCount">Number of triangles.</param>
		protected unsafe void InitializePolygonBuffer(int triangleCount)
		{
			// The native arrays are freed and allocated anew only when the requested vertex count
			// exceeds m_vertexCount.
			int c = triangleCount * 3;
			if (c > m_vertexCount)
			{
				float* previous = m_polygonVertices;
				if (previous != null)
				{
					NativeMethods.Free(previous);
					m_polygonVertices = (float*)0L;
				}
				float* nm = m_normals;
				if (nm != null)
				{
					NativeMethods.Free(nm);
					m_normals = (float*)0L;
				}
				byte* previous_ = m_colors;
				if (previous_ != null)
				{
					NativeMethods.Free(previous_);
					m_colors = (byte*)0L;
				}
				float* tc = m_texCoords;
				if (tc != null)
				{
					NativeMethods.Free(tc);
					m_texCoords = (float*)0L;
				}
				int num = triangleCount * 3;
				// 4611686018427387903 is ulong.MaxValue / 4, the largest float count whose byte
				// size (four bytes per float) still fits in a ulong. Larger counts request
				// ulong.MaxValue bytes. Example: 10 triangles give 30 vertices, 90 floats and 360
				// bytes.
				ulong vertexValueCount = unchecked((ulong) (num * 3));
				long vertexBufferSize;
				if (vertexValueCount <= 4611686018427387903uL)
				{
					vertexBufferSize = unchecked((long) (vertexValueCount * 0x4uL));
				}
				else
				{
					vertexBufferSize = unchecked((long) ulong.MaxValue);
				}
				m_polygonVertices = (float*) NativeMethods.Allocate(unchecked((ulong) vertexBufferSize));
				ulong normalValueCount = unchecked((ulong) (num * 3));
				long normalBufferSize;
				if (normalValueCount <= 4611686018427387903uL)
				{
					normalBufferSize = unchecked((long) (normalValueCount * 0x4uL));
				}
				else
				{
					normalBufferSize = unchecked((long) ulong.MaxValue);
				}
				m_normals = (float*) NativeMethods.Allocate(unchecked((ulong) normalBufferSize));
				// Colors take one byte per component, so 30 vertices need 90 bytes; texture
				// coordinates for the same vertices take 60 floats, or 240 bytes.
				m_colors = (byte*) NativeMethods.Allocate(unchecked((ulong) (num * 3)));
				ulong texCoordValueCount = unchecked((ulong) (num * 2));
				long texCoordBufferSize;
				if (texCoordValueCount <= 4611686018427387903uL)
				{
					texCoordBufferSize = unchecked((long) (texCoordValueCount * 0x4uL));
				}
				else
				{
					texCoordBufferSize = unchecked((long) ulong.MaxValue);
				}
				m_texCoords = (float*) NativeMethods.Allocate(unchecked((ulong) texCoordBufferSize));
			}
			// The count restarts at zero whether or not the arrays were reallocated, so new
			// vertices are written from the start.
			m_vertexCount = 0;
		}
		/// <summary>
		/// Allocates the line vertex and color arrays.
		/// </summary>
		/// <param name="lineCount">Number of lines.</param>
		protected unsafe void InitializeLineBuffer(int lineCount)
		{
			// Each line has two endpoints, so 5 lines give 10 vertices: 30 floats (120 bytes) of
			// position and 30 bytes of color.
			int num = lineCount * 2;
			if (num > m_lineVertexCount)
			{
				float* previous = m_lineVertices;
				if (previous != null)
				{
					NativeMethods.Free(previous);
					m_lineVertices = (float*)0L;
				}
				byte* previous_ = m_lineColors;
				if (previous_ != null)
				{
					NativeMethods.Free(previous_);
					m_lineColors = (byte*)0L;
				}
				ulong vertexValueCount = unchecked((ulong) (num * 3));

				long vertexBufferSize;
				if (vertexValueCount <= 4611686018427387903uL)
				{
					vertexBufferSize = unchecked((long) (vertexValueCount * 0x4uL));
				}
				else
				{
					vertexBufferSize = unchecked((long) ulong.MaxValue);
				}
				m_lineVertices = (float*) NativeMethods.Allocate(unchecked((ulong) vertexBufferSize));

				m_lineColors = (byte*) NativeMethods.Allocate(unchecked((ulong) (num * 3)));
			}
			// Resets the drawn line count so that the next fill starts at index zero.
			m_lineVertexCount = 0;
		}
		/// <summary>
		/// Begins adding triangle vertices from several threads.
		/// </summary>
		protected void BeginMultiThAddTriangleVertex()
		{
			m_multiThAddTriangleVertex = true;
		}
		/// <summary>
		/// Ends adding triangle vertices from several threads.
		/// </summary>
		protected void EndMultiThAddTriangleVertex(int vertexCount)
		{
			// Adds vertexCount only once per Begin call; a second End call without a matching
			// Begin adds nothing.
			if (m_multiThAddTriangleVertex)
			{
				m_multiThAddTriangleVertex = false;
				m_vertexCount += vertexCount;
			}
		}
		/// <summary>
		/// Begins adding line vertices from several threads.
		/// </summary>
		protected void BeginMultiThAddLineVertex()
		{
			m_multiThAddLineVertex = true;
		}
		/// <summary>
		/// Ends adding line vertices from several threads.
		/// </summary>
		protected void EndMultiThAddLineVertex(int vertexCount)
		{
			// Same guard as the triangle pair, applied to m_lineVertexCount.
			if (m_multiThAddLineVertex)
			{
				m_multiThAddLineVertex = false;
				m_lineVertexCount += vertexCount;
			}
		}
		/// <summary>
		/// Draws the polygons.
		/// </summary>
		private unsafe void DrawPolygon()
		{
			// Sets a white material color, then points the vertex, normal and texture-coordinate
			// arrays at the native buffers.
			Color diffuse = Color.White;
			m_openGL.SetMaterialColor(diffuse);
			Module1.glEnable(0xde1u);
			Module1.glPolygonMode(0x408u, 0x1b02u);
			Module1.glEnableClientState(0x8074u);
			Module1.glVertexPointer(3, 0x1406u, 0, m_polygonVertices);
			Module1.glEnableClientState(0x8075u);
			Module1.glNormalPointer(0x1406u, 0, m_normals);
			// The per-vertex color array is bound only for Surface mode with VertexColor drawing;
			// every other mode draws without it.
			if (m_data.ApplicationData.D3DispMode == DisplayMethods.Surface && m_data.ApplicationData.SurfaceDrawingMethod == SurfaceDrawingMethods.VertexColor)
			{
				Module1.glEnableClientState(0x8076u);
				Module1.glColorPointer(3, 0x1401u, 0, m_colors);
			}
			Module1.glEnableClientState(0x8078u);
			Module1.glTexCoordPointer(2, 0x1406u, 0, m_texCoords);
			
			try
			{
				// Draws m_vertexCount vertices from the bound arrays. The finally block turns off
				// all four client states, including the color array when it was not enabled.
				Module1.glDrawArrays(4u, 0, m_vertexCount);
			}
			finally
			{
				Module1.glDisableClientState(0x8074u);
				Module1.glDisableClientState(0x8075u);
				Module1.glDisableClientState(0x8076u);
				Module1.glDisableClientState(0x8078u);
			}
		}
		/// <summary>
		/// Draws the wireframe.
		/// </summary>
		private unsafe void DrawWireframe()
		{
			// Turns strict color lighting on for the line draw and back off in the finally block,
			// and disables texturing so the per-vertex line colors show.
			m_openGL.EnableStrictColorLight(true);
			Module1.glPolygonMode(0x408u, 0x1b01u);
			Module1.glDisable(0xde1u);
			Module1.glEnableClientState(0x8074u);
			Module1.glVertexPointer(3, 0x1406u, 0, m_lineVertices);
			Module1.glEnableClientState(0x8076u);
			Module1.glColorPointer(3, 0x1401u, 0, m_lineColors);
			try
			{
				// Draws m_lineVertexCount vertices from m_lineVertices and m_lineColors.
				Module1.glDrawArrays(1u, 0, m_lineVertexCount);
			}
			finally
			{
				Module1.glDisableClientState(0x8074u);
				Module1.glDisableClientState(0x8076u);
				m_openGL.EnableStrictColorLight(false);
			}
		}
		/// <summary>
		/// Frees the native buffers.
		/// </summary>
		private unsafe void FreeMemory()
		{
			// Checks each of the six pointers, frees it if set and resets it to null, so a
			// repeated call frees nothing twice.
			float* previous = m_polygonVertices;
			if (previous != null)
			{
				NativeMethods.Free(previous);
				m_polygonVertices = (float*)0L;
			}
			float* nm = m_normals;
			if (nm != null)
			{
				NativeMethods.Free(nm);
				m_normals = (float*)0L;
			}
			byte* previous_ = m_colors;
			if (previous_ != null)
			{
				NativeMethods.Free(previous_);
				m_colors = (byte*)0L;
			}
			float* tc = m_texCoords;
			if (tc != null)
			{
				NativeMethods.Free(tc);
				m_texCoords = (float*)0L;
			}
			float* lv = m_lineVertices;
			if (lv != null)
			{
				NativeMethods.Free(lv);
				m_lineVertices = (float*)0L;
			}
			byte* lc = m_lineColors;
			if (lc != null)
			{
				NativeMethods.Free(lc);
				m_lineColors = (byte*)0L;
			}
		}
		/// <summary>
		/// On explicit disposal, native memory is released first; the finally block makes sure the
		/// base Dispose still runs if that throws. The finalizer path skips ReleaseResources.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool is_disposing)
		{
			if (is_disposing)
			{
				try
				{
					ReleaseResources();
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
