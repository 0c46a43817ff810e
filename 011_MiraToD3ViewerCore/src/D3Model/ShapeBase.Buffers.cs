/*
 * Fills a shape's vertex arrays: triangle vertices with position, normal, pseudo-color and texture
 * coordinate, and line vertices placed on the interpolated surface. Writes go to explicit indices;
 * while the m_multiTh flags are set, the running counts are not advanced, and the single-point
 * overloads append at the current count. ShapeEx builds its wireframe in two passes, first
 * counting segments and then sizing and filling the line buffer.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	/// <summary>
	/// ShapeBase の構築と、頂点バッファ (三角形・線) へ頂点を書き込む処理です。
	/// 頂点の色は高さの擬似色、テクスチャ座標は画像内の位置の割合です。
	/// </summary>
	internal abstract partial class ShapeBase
	{
		protected ShapeBase(D3ViewOpenGL openGL, D3ViewerData data)
		{
			m_openGL = openGL;
			m_data = data;
			RecreateBuffer();
		}

		/// <summary>三角形の頂点を、indices の各位置に書き込みます (並列処理中でなければ頂点数を進めます)。</summary>
		protected unsafe void AddTriangleVertex(int[] indices, Point modelPoint, Point3F vertex, Point3F normal)
		{
			Color color = GetVertexColor(modelPoint);
			// Texture coordinates are fractions of the image: s runs from 0 at the left column to
			// 1 at the right, and t is flipped so the top row gets 1. For example, a width of 101
			// and an X of 25 give s = 0.25. Math.Max avoids dividing by zero for one-pixel images.
			float s = (float)modelPoint.X / Math.Max(1, m_data.ModelData.ImageWidth - 1);
			float t = 1f - (float)modelPoint.Y / Math.Max(1, m_data.ModelData.ImageHeight - 1);
			foreach (int index in indices)
			{
				// Each vertex takes 3 floats for position, normal and color, and 2 floats for the
				// texture coordinate.
				m_polygonVertices[index * 3] = vertex.X;
				m_polygonVertices[index * 3 + 1] = vertex.Y;
				m_polygonVertices[index * 3 + 2] = vertex.Z;
				m_normals[index * 3] = normal.X;
				m_normals[index * 3 + 1] = normal.Y;
				m_normals[index * 3 + 2] = normal.Z;
				m_colors[index * 3] = color.R;
				m_colors[index * 3 + 1] = color.G;
				m_colors[index * 3 + 2] = color.B;
				m_texCoords[index * 2] = s;
				m_texCoords[index * 2 + 1] = t;
			}
			// While the flag is set, the caller's indices decide the slots and the vertex count is
			// not advanced here.
			if (!m_multiThAddTriangleVertex)
			{
				m_vertexCount += indices.Length;
			}
		}

		/// <summary>三角形の頂点を次の位置に書き込みます。</summary>
		protected void AddTriangleVertex(Point modelPoint, Point3F vertex, Point3F normal)
		{
			AddTriangleVertex(new int[] { m_vertexCount }, modelPoint, vertex, normal);
		}

		/// <summary>線の頂点 (表面上の位置) を、indices の各位置に書き込みます。</summary>
		protected unsafe void AddLineVertex(int[] indices, Point modelPoint)
		{
			Point3D vertex = m_openGL.Vertices.GetInterpolatedVertex(modelPoint.X, modelPoint.Y);
			Color color = GetVertexColor(modelPoint);
			foreach (int index in indices)
			{
				m_lineVertices[index * 3] = (float)vertex.X;
				m_lineVertices[index * 3 + 1] = (float)vertex.Y;
				m_lineVertices[index * 3 + 2] = (float)vertex.Z;
				m_lineColors[index * 3] = color.R;
				m_lineColors[index * 3 + 1] = color.G;
				m_lineColors[index * 3 + 2] = color.B;
			}
			if (!m_multiThAddLineVertex)
			{
				m_lineVertexCount += indices.Length;
			}
		}

		/// <summary>線の頂点を次の位置に書き込みます。</summary>
		protected void AddLineVertex(Point modelPoint)
		{
			AddLineVertex(new int[] { m_lineVertexCount }, modelPoint);
		}

		/// <summary>頂点の色: その位置の高さの擬似色 (Z のクリッピングを反映)。マスクで無効な位置は無効値の色です。</summary>
		private Color GetVertexColor(Point modelPoint)
		{
			// Points are clamped into the image, so a point on or past the border uses the height
			// and mask of the nearest edge pixel.
			int x = Math.Min(Math.Max(modelPoint.X, 0), m_data.ModelData.ImageWidth - 1);
			int y = Math.Min(Math.Max(modelPoint.Y, 0), m_data.ModelData.ImageHeight - 1);
			MaskData mask = m_data.ModelData.MaskData;
			// A null mask counts every point as valid.
			if (mask != null && !mask.GetValue(x, y))
			{
				return m_data.GetInvalidValueColor();
			}
			return m_data.GetColor(m_data.GetClippedHeight(x, y));
		}
	}

	partial class ShapeEx
	{
		/// <summary>
		/// ワイヤーフレームの線: 表示する向きごとに、隣り合う格子点の両方がマスクを通る区間だけを線にします。
		/// </summary>
		protected override void CreateLineVertexBuffer()
		{
			D3ViewerWireframeData wireframe = D3ViewerData.ApplicationData.WireframeData;
			MaskData mask = D3ViewerData.ModelData.MaskData;
			ShapeVerticesBase vertices = this.Vertices;
			int count = 0;
			// Pass 0 only counts segments. Pass 1 sizes the line buffer from that count and writes
			// both ends of each segment, so both passes must test exactly the same conditions.
			for (int pass = 0; pass < 2; pass++)
			{
				if (pass == 1)
				{
					InitializeLineBuffer(count);
				}
				for (int y = 0; y < vertices.Height; y++)
				{
					for (int x = 0; x < vertices.Width; x++)
					{
						Point point = vertices.GetModelPoint(x, y);
						// A grid point outside the mask starts no segment in either direction.
						if (!mask.GetValue(point.X, point.Y))
						{
							continue;
						}
						if (wireframe.XVisible && x + 1 < vertices.Width)
						{
							Point next = vertices.GetModelPoint(x + 1, y);
							if (mask.GetValue(next.X, next.Y))
							{
								if (pass == 0) count++;
								else { AddLineVertex(point); AddLineVertex(next); }
							}
						}
						if (wireframe.YVisible && y + 1 < vertices.Height)
						{
							Point next = vertices.GetModelPoint(x, y + 1);
							if (mask.GetValue(next.X, next.Y))
							{
								if (pass == 0) count++;
								else { AddLineVertex(point); AddLineVertex(next); }
							}
						}
					}
				}
			}
		}
	}
}
