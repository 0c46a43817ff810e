/*
 * Provides the surface helpers: a pseudo-colour for a height, height lookup clamped to the image
 * edge, rescaling by the Z clip range, the mask's bounding box and bit packing, choosing grid
 * vertices, and painting the surface image one row at a time. Each row painter gets an output row
 * y and maps it to a model row with GetSourceY. For each output column it takes the model column
 * from m_sxTable and gets the colour from GetSurfaceColor, which goes through m_indexTable and
 * then m_colorTable. The HasMask variants paint masked-out pixels with PseudoInvalidValueColor.
 * The blend variants mix in the texture pixel at the same relative position. ResizeRGB24Line.Proc
 * copies between two image streams in the same way, taking the nearest row and the listed columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
	public partial class PseudoColor
	{
		/// <summary>高さ (0～1) の擬似色です。各色 0～1 の値を 0～255 にします。</summary>
		public static unsafe Color GetColor(PseudoColors mode, double height)
		{
			// The three-pointer overload writes each channel as a double, which is expected in 0
			// to 1 but is clamped below anyway.
			double red, green, blue;
			GetColor(mode, height, &red, &green, &blue);
			return Color.FromArgb(ToByte(red), ToByte(green), ToByte(blue));
		}

		private static int ToByte(double value)
		{
			// Math.Round rounds halves to even, so 0.5 gives 127.5, which rounds to 128. Values
			// below 0 give 0 and values above 1 give 255.
			return (int)Math.Round(Math.Min(1.0, Math.Max(0.0, value)) * 255.0);
		}
	}

	public partial class D3ViewerData
	{
		/// <summary>(x, y) の高さ (16 ビットの生の値) です。画像の外の点は、ModelToD3 と同じく最も近い端の点です。</summary>
		public int GetHeight(int x, int y)
		{
			// Both coordinates are clamped. On a 100-pixel-wide image, x = -3 reads column 0 and x
			// = 120 reads column 99.
			return m_modelData.HeightData.GetHeight(Math.Min(Math.Max(x, 0), m_modelData.ImageWidth - 1), Math.Min(Math.Max(y, 0), m_modelData.ImageHeight - 1));
		}

		/// <summary>
		/// 生の高さを、Z のクリッピング範囲 (MinZ～MaxZ) を 0～65535 に広げた値にします。範囲外は端の値です。
		/// クリッピングしないときはそのままです。
		/// </summary>
		public int RawHeightToClippedHeight(int height)
		{
			D3ViewerClippingData clipping = m_applicationData.ClippingData;
			// Equal MinZ and MaxZ would divide by zero, so that case returns the raw height
			// unchanged, just as when clipping is off.
			if (!clipping.ClipZ || clipping.MaxZ == clipping.MinZ)
			{
				return height;
			}
			// With MinZ 1000 and MaxZ 2000, height 1500 gives 32767.5, which rounds to 32768.
			// Height 500 gives a negative value, which is clamped to 0.
			double value = (double)(height - clipping.MinZ) / (clipping.MaxZ - clipping.MinZ) * 65535.0;
			return (int)Math.Round(Math.Min(65535.0, Math.Max(0.0, value)));
		}

		/// <summary>Z のクリッピング範囲の実寸 (nm) です。クリッピングしないときは Z 全体の実寸です。</summary>
		public double ClippedZSizeNM
		{
			get
			{
				D3ViewerClippingData clipping = m_applicationData.ClippingData;
				if (!clipping.ClipZ)
				{
					return m_modelData.ZSizeNM;
				}
				// With ZSizeNM 100, MinZ 16384 and MaxZ 49151, this gives 100 * 32767 / 65535,
				// about 50 nm. Equal MinZ and MaxZ give 0 here.
				return m_modelData.ZSizeNM * (clipping.MaxZ - clipping.MinZ) / 65535.0;
			}
		}
	}

	public partial class MaskData
	{
		/// <summary>有効 (ビットが立っている) 画素を囲む最小の矩形です。有効な画素が無ければ空です。</summary>
		public Rectangle ValidRect
		{
			get
			{
				// right stays -1 while no set bit has been seen, and the return tests that to pick
				// Rectangle.Empty.
				int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
				for (int y = 0; y < m_height; y++)
				{
					for (int x = 0; x < m_width; x++)
					{
						if (GetValue(x, y))
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
							top = Math.Min(top, y);
							bottom = Math.Max(bottom, y);
						}
					}
				}
				// FromLTRB takes an exclusive right and bottom, hence the +1. A single set pixel
				// at (3, 5) gives X 3, Y 5, width 1 and height 1.
				return (right < 0) ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
			}
		}

		/// <summary>行 y の left から width 画素のビットを、先頭を左詰めにして dest に書きます (8 画素 1 バイト)。</summary>
		public unsafe void GetLine(int y, int left, int width, IntPtr dest)
		{
			byte* p = (byte*)dest.ToPointer();
			// The byte count rounds up, so width 10 needs 2 bytes. The bytes are cleared first
			// because the loop below only ORs bits in.
			int bytes = (width + 7) / 8;
			for (int index = 0; index < bytes; index++)
			{
				p[index] = 0;
			}
			for (int x = 0; x < width; x++)
			{
				if (GetValue(left + x, y))
				{
					// Bits are packed most significant first. x = 0 sets 0x80 of byte 0, and x = 9
					// sets 0x40 of byte 1.
					p[x >> 3] = (byte)(p[x >> 3] | (0x80 >> (x & 7)));
				}
			}
		}
	}

	/// <summary>
	/// 表面形状の格子 (頂点の並ぶ画素位置) を作る処理です。
	/// </summary>
	internal static class ShapeVerticesUtil
	{
		/// <summary>
		/// start から length 画素の範囲に、両端を含めて resolution 個 (範囲の画素数が上限) の位置を等間隔に並べます。
		/// </summary>
		public static void CreateLineVerticesList(int resolution, int start, int length, List<int> list)
		{
			list.Clear();
			if (length <= 0)
			{
				return;
			}
			// count is at least 2 and never more than length. With length 1 the early return below
			// gives the single position start.
			int count = Math.Max(2, Math.Min(resolution, length));
			if (length == 1)
			{
				list.Add(start);
				return;
			}
			for (int index = 0; index < count; index++)
			{
				// With start 10, length 5 and resolution 3, the positions are 10 + round(4 * i /
				// 2) = 10, 12 and 14, so both ends are always included.
				int position = start + (int)Math.Round((double)(length - 1) * index / (count - 1));
				// A position equal to the previous one is not added again.
				if (list.Count == 0 || list[list.Count - 1] != position)
				{
					list.Add(position);
				}
			}
		}

		/// <summary>画素位置から格子の番号を引く表を作ります。</summary>
		public static void CreateVertexIndicesMap(List<int> list, Dictionary<int, int> map)
		{
			map.Clear();
			for (int index = 0; index < list.Count; index++)
			{
				// The map is the inverse of list. If a position occurred twice, it would keep its
				// last index.
				map[list[index]] = index;
			}
		}

		/// <summary>
		/// 格子点ごとの頂点の位置です。マスクで無効な格子点は、次の格子線までの範囲で最初に見つかった有効な画素へ移します
		/// (見つからなければ元の位置のままです)。
		/// </summary>
		public static void CreateVerticesPositionList(List<int> xList, List<int> yList, MaskData mask, List<Point> pointList)
		{
			// pointList comes out row-major, with yList.Count * xList.Count entries. Entry yi *
			// xList.Count + xi belongs to grid point (xi, yi).
			pointList.Clear();
			for (int yi = 0; yi < yList.Count; yi++)
			{
				int y = yList[yi];
				// For the last grid row the search range is only that row itself, and likewise for
				// the last column.
				int yEnd = (yi + 1 < yList.Count) ? yList[yi + 1] : y + 1;
				for (int xi = 0; xi < xList.Count; xi++)
				{
					int x = xList[xi];
					int xEnd = (xi + 1 < xList.Count) ? xList[xi + 1] : x + 1;
					Point position = new Point(x, y);
					if (!mask.GetValue(x, y))
					{
						bool found = false;
						// The scan runs row by row over [y, yEnd) x [x, xEnd). The inner break
						// ends the row, and !found ends the outer loop, so the first valid pixel
						// in row-major order wins.
						for (int sy = y; sy < yEnd && !found; sy++)
						{
							for (int sx = x; sx < xEnd; sx++)
							{
								if (mask.GetValue(sx, sy))
								{
									position = new Point(sx, sy);
									found = true;
									break;
								}
							}
						}
					}
					pointList.Add(position);
				}
			}
		}
	}

	partial class SurfaceImage
	{
		/// <summary>出力の行 y に対応するモデルの行です。</summary>
		private int GetSourceY(int y)
		{
			// This is integer nearest-row scaling. A 400-row model with a 200-row output maps y =
			// 199 to model row 398.
			return m_modelData.ImageHeight * y / m_destImage.Height;
		}

		private unsafe Color GetSurfaceColor(int sx, int sy)
		{
			// The height buffer is laid out like the DIB: the bottom row comes first.
			ushort height = m_pHeightData[(long)(m_modelData.ImageHeight - 1 - sy) * m_modelData.ImageWidth + sx];
			// The raw 16-bit height indexes m_indexTable, and that entry selects the colour in
			// m_colorTable. On a 400-row model, sy = 0 reads buffer row 399.
			return m_colorTable[m_indexTable[height]];
		}

		/// <summary>出力の行 y を、高さの擬似色で塗ります。</summary>
		private unsafe void MakeSurfaceLine(int y)
		{
			int sy = GetSourceY(y);
			void* line = m_destImage.GetLine(y);
			for (int x = 0; x < m_sxTable.Length; x++)
			{
				Color color = GetSurfaceColor(m_sxTable[x], sy);
				m_destImage.WriteValue(line, x, color.R, color.G, color.B);
			}
		}

		/// <summary>MakeSurfaceLine と同じですが、マスクで無効な画素は無効値の色で塗ります。</summary>
		private unsafe void MakeSurfaceLineHasMask(int y)
		{
			int sy = GetSourceY(y);
			void* line = m_destImage.GetLine(y);
			Color invalid = m_applicationData.PseudoInvalidValueColor;
			for (int x = 0; x < m_sxTable.Length; x++)
			{
				int sx = m_sxTable[x];
				// The mask is tested at model coordinates (sx, sy), not at output coordinates.
				Color color = m_modelData.MaskData.GetValue(sx, sy) ? GetSurfaceColor(sx, sy) : invalid;
				m_destImage.WriteValue(line, x, color.R, color.G, color.B);
			}
		}

		/// <summary>テクスチャと擬似色を重み (合計 256) で混ぜて出力の行 y を塗ります。</summary>
		private unsafe void MakeTextureSurfaceBlendLine(int y)
		{
			int sy = GetSourceY(y);
			void* line = m_destImage.GetLine(y);
			// The texture row is sy scaled by the ratio of texture height to model height, so the
			// texture may have a different size from the model.
			void* textureLine = m_textureImage.GetLine(sy * m_textureImage.Height / m_modelData.ImageHeight);
			for (int x = 0; x < m_sxTable.Length; x++)
			{
				int sx = m_sxTable[x];
				WriteBlend(line, textureLine, x, sx, GetSurfaceColor(sx, sy));
			}
		}

		private unsafe void MakeTextureSurfaceBlendLineHasMask(int y)
		{
			int sy = GetSourceY(y);
			void* line = m_destImage.GetLine(y);
			void* textureLine = m_textureImage.GetLine(sy * m_textureImage.Height / m_modelData.ImageHeight);
			Color invalid = m_applicationData.PseudoInvalidValueColor;
			for (int x = 0; x < m_sxTable.Length; x++)
			{
				int sx = m_sxTable[x];
				Color surface = m_modelData.MaskData.GetValue(sx, sy) ? GetSurfaceColor(sx, sy) : invalid;
				WriteBlend(line, textureLine, x, sx, surface);
			}
		}

		private unsafe void WriteBlend(void* line, void* textureLine, int x, int sx, Color surface)
		{
			byte r, g, b;
			// The texture column is scaled the same way. With weights 64 (texture) and 192
			// (surface), texture red 200 and surface red 100, red becomes (12800 + 19200) >> 8 =
			// 125.
			m_textureImage.ReadValue(textureLine, sx * m_textureImage.Width / m_modelData.ImageWidth, &r, &g, &b);
			m_destImage.WriteValue(line, x,
				(byte)((r * m_blendTextureRatio + surface.R * m_blendSurfeceRatio) >> 8),
				(byte)((g * m_blendTextureRatio + surface.G * m_blendSurfeceRatio) >> 8),
				(byte)((b * m_blendTextureRatio + surface.B * m_blendSurfeceRatio) >> 8));
		}
	}
}

internal partial class ResizeRGB24Line
{
	/// <summary>出力の行 y を、元画像の対応する行の m_srcXList の列から写します。</summary>
	public unsafe void Proc(int y)
	{
		// This is nearest-row scaling. The source column of each output column comes from
		// m_srcXList, whose length sets the output width.
		int srcY = m_srcStream.Height * y / m_destStream.Height;
		void* srcLine = m_srcStream.GetLine(srcY);
		void* destLine = m_destStream.GetLine(y);
		byte r, g, b;
		for (int x = 0; x < m_srcXList.Length; x++)
		{
			m_srcStream.ReadValue(srcLine, m_srcXList[x], &r, &g, &b);
			m_destStream.WriteValue(destLine, x, r, g, b);
		}
	}
}
