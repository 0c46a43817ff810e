/*
 * Conversions and copies for Dib, plus helpers used across the viewer: grey and colour conversion,
 * row flipping, import from and export to GDI+ bitmaps, saving a region, height smoothing,
 * nearest-neighbour resizing, drawing a textured figure on the surface and moving a flag tip. Most
 * conversions go through GetPixel and SetPixel with top-down row numbers and never touch the
 * bottom-up memory directly. The bitmap and RGBA routines work on raw memory and handle row
 * flipping and byte order themselves. HeightData.Smooth copies heights into a double buffer,
 * smooths rows and then columns in place with SmoothLine, and finally rounds and clamps the values
 * back to 16 bits.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
	public partial class Dib
	{
		/// <summary>矩形の部分を、同じ種類の新しい画像に写します。</summary>
		public Dib GetClippingData(Rectangle rect)
		{
			// rect must lie within this image; every plane is copied value for value, so the copy
			// keeps the same image type.
			Dib dib = new Dib(rect.Size, m_enmImageType);
			for (int y = 0; y < rect.Height; y++)
			{
				for (int x = 0; x < rect.Width; x++)
				{
					for (int plane = 0; plane < m_iRGBPlane; plane++)
					{
						dib.SetPixel(x, y, (Plane)plane, GetPixel(rect.X + x, rect.Y + y, (Plane)plane));
					}
				}
			}
			return dib;
		}

		/// <summary>灰色の値: カラーは 3 色の平均、灰色はそのままです。</summary>
		private int GetGrayValue(int x, int y)
		{
			if (m_iRGBPlane >= 3)
			{
				// Integer division truncates: 10, 11 and 11 average to 10.
				return (GetPixel(x, y, Plane.R) + GetPixel(x, y, Plane.G) + GetPixel(x, y, Plane.B)) / 3;
			}
			return GetPixel(x, y, Plane.Gray);
		}

		/// <summary>16 ビット灰色の画像にします。8 ビットの値は 257 倍 (255 が 65535)、カラーは 3 色の平均です。</summary>
		public Dib ToGRAY16()
		{
			Dib dib = new Dib(m_size, ImageTypes.Gray16);
			for (int y = 0; y < m_size.Height; y++)
			{
				for (int x = 0; x < m_size.Width; x++)
				{
					int value = GetGrayValue(x, y);
					// ×257 maps 8 bits exactly onto 0–65535, so 128 becomes 32896; a 16-bit source
					// keeps its value.
					dib.SetPixel(x, y, Plane.Gray, (m_iBytes == 1) ? value * 257 : value);
				}
			}
			return dib;
		}

		/// <summary>8 ビット灰色の画像にします。16 ビットの値は上位 8 ビット、カラーは 3 色の平均です。</summary>
		public Dib ToGRAY8()
		{
			Dib dib = new Dib(m_size, ImageTypes.Gray8);
			// Only 16-bit sources go through the table; 8-bit values pass through unchanged.
			byte[] table = (m_iBytes == 2) ? Table16To8bit : null;
			for (int y = 0; y < m_size.Height; y++)
			{
				for (int x = 0; x < m_size.Width; x++)
				{
					int value = GetGrayValue(x, y);
					dib.SetPixel(x, y, Plane.Gray, (table != null) ? table[value] : value);
				}
			}
			return dib;
		}

		/// <summary>24 ビットのカラー画像にします。灰色は 3 色とも同じ値で、16 ビットは上位 8 ビットです。</summary>
		public Dib ToRGB24()
		{
			Dib dib = new Dib(m_size, ImageTypes.RGB24);
			byte[] table = (m_iBytes == 2) ? Table16To8bit : null;
			for (int y = 0; y < m_size.Height; y++)
			{
				for (int x = 0; x < m_size.Width; x++)
				{
					for (int plane = 0; plane < 3; plane++)
					{
						// A grey source reads plane 0 for all three planes, giving R = G = B.
						int value = GetPixel(x, y, (Plane)((m_iRGBPlane >= 3) ? plane : 0));
						dib.SetPixel(x, y, (Plane)plane, (table != null) ? table[value] : value);
					}
				}
			}
			return dib;
		}

		/// <summary>行の並び (上下) を入れ替えます。</summary>
		public unsafe void InvertScanDirection()
		{
			// Packed row length, the same layout PeepPixel and PokePixel address.
			int stride = m_iBytes * m_iRGBPlane * m_size.Width;
			byte[] line = new byte[stride];
			byte* bits = (byte*)m_pDibBits.ToPointer();
			// Rows are swapped from both ends toward the middle; with height 5, rows 0↔4 and 1↔3
			// swap and row 2 stays in place.
			for (int top = 0, bottom = m_size.Height - 1; top < bottom; top++, bottom--)
			{
				byte* a = bits + (long)top * stride;
				byte* b = bits + (long)bottom * stride;
				for (int i = 0; i < stride; i++)
				{
					byte t = a[i];
					a[i] = b[i];
					b[i] = t;
				}
			}
		}

		/// <summary>src から、この画像の画素のバイト数だけ写します。</summary>
		public unsafe void CopyDibBits(IntPtr src)
		{
			// Copies DibSize bytes, so src must hold at least that many.
			Buffer.MemoryCopy(src.ToPointer(), m_pDibBits.ToPointer(), DibSize, DibSize);
		}

		/// <summary>srcRect の部分を、destImage の destRect へ拡大縮小して描きます。</summary>
		public void CopyToBitmap(Bitmap destImage, Rectangle srcRect, Rectangle destRect)
		{
			// srcRect is first turned into a 24-bit bitmap and then scaled by GDI+, so 16-bit data
			// keeps only its upper 8 bits.
			using (Bitmap source = GetBitmap(srcRect))
			using (Graphics g = Graphics.FromImage(destImage))
			{
				g.DrawImage(source, destRect, new Rectangle(Point.Empty, srcRect.Size), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// 画像を RGBA (1 画素 4 バイト、赤・緑・青・透明度の順) の画像にします。テクスチャに転送する形です。
		/// </summary>
		/// <summary>画像から RGB24 の Dib を作ります (GetBitmap の逆)。</summary>
		public static unsafe Dib FromImage(Bitmap image)
		{
			Dib dib = new Dib(image.Size, ImageTypes.RGB24);
			// Locking as Format24bppRgb has GDI+ deliver 3 bytes per pixel in B, G, R order
			// whatever the source format is.
			BitmapData data = image.LockBits(new Rectangle(Point.Empty, image.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				sbyte* bits = (sbyte*)dib.m_pDibBits.ToPointer();
				for (int y = 0; y < image.Height; y++)
				{
					byte* line = (byte*)data.Scan0 + (long)y * data.Stride;
					for (int x = 0; x < image.Width; x++)
					{
						for (int plane = 0; plane < 3; plane++)
						{
							// Plane 0 (R) takes byte 2 and plane 2 (B) takes byte 0; PokePixel
							// then places each plane at its DIB offset and flips the row, so image
							// row y ends up where GetPixel(x, y) reads it.
							dib.PokePixel(bits, x, y, plane, line[x * 3 + 2 - plane]);
						}
					}
				}
			}
			finally
			{
				image.UnlockBits(data);
			}
			return dib;
		}

		/// <summary>
		/// Builds the 4-byte RGBA Dib used for texture upload: rows go bottom row first and each
		/// pixel's B and R are swapped.
		/// </summary>
		public static unsafe Dib FromImageToRgba32(Bitmap image)
		{
			Dib dib = new Dib(image.Size, ImageTypes.RGBA32);
			BitmapData data = image.LockBits(new Rectangle(Point.Empty, image.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				byte* bits = (byte*)dib.DibBits.ToPointer();
				for (int y = 0; y < image.Height; y++)
				{
					byte* src = (byte*)data.Scan0 + (long)y * data.Stride;
					// Bitmap row 0, the top, goes to the last memory row (height 4 → row 3);
					// destination rows are Width × 4 bytes with no padding.
					byte* dest = bits + (long)(image.Height - 1 - y) * image.Width * 4;
					for (int x = 0; x < image.Width; x++)
					{
						// Format32bppArgb is B, G, R, A in memory; it is written out as R, G, B,
						// A.
						dest[x * 4] = src[x * 4 + 2];
						dest[x * 4 + 1] = src[x * 4 + 1];
						dest[x * 4 + 2] = src[x * 4];
						dest[x * 4 + 3] = src[x * 4 + 3];
					}
				}
			}
			finally
			{
				image.UnlockBits(data);
			}
			return dib;
		}
	}

	public partial class BitmapFilePersister
	{
		/// <summary>矩形の部分を、拡張子が .tif / .tiff なら TIFF、他はビットマップで保存します。</summary>
		public void Save(string strFileName, Dib data, Rectangle rect)
		{
			// The extension is compared in lower case, so .TIF also selects TIFF.
			string extension = System.IO.Path.GetExtension(strFileName).ToLowerInvariant();
			ImageFormat format = (extension == ".tif" || extension == ".tiff") ? ImageFormat.Tiff : ImageFormat.Bmp;
			using (Bitmap bitmap = data.GetBitmap(rect))
			{
				bitmap.Save(strFileName, format);
			}
		}
	}

	public partial class HeightData
	{
		/// <summary>
		/// 高さを平滑化して dest (16 ビット、画像と同じ大きさ) に書きます。方向は X、Y または両方 (X の後に Y)、
		/// 方法は指数移動平均 (係数 2 / (points + 1) を前後両方向から掛けて平均) か、中心ほど重い三角の重みの移動平均です。
		/// 中止の要求があれば false を返します。
		/// </summary>
		private unsafe bool Smooth(SmoothingMethods method, SmoothingDimensionals dimensional, int points, IntPtr dest, Action<int> progress, CancelRequest cancelRequest)
		{
			int width = m_dib.Width;
			int height = m_dib.Height;
			ushort* output = (ushort*)dest.ToPointer();
			// Smoothing runs in doubles so that rounding happens only once, at the end.
			double[] work = new double[(long)width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					work[(long)y * width + x] = m_dib.GetPixel(x, y, Dib.Plane.Gray);
				}
			}
			// For XY, the X pass runs over rows first and the Y pass then runs over the already
			// smoothed columns.
			bool smoothX = dimensional == SmoothingDimensionals.DimensionalX || dimensional == SmoothingDimensionals.DimensionalXY;
			bool smoothY = dimensional == SmoothingDimensionals.DimensionalY || dimensional == SmoothingDimensionals.DimensionalXY;
			int lines = (smoothX ? height : 0) + (smoothY ? width : 0);
			int done = 0;
			if (smoothX)
			{
				for (int y = 0; y < height; y++)
				{
					// dest is written only after both passes, so a cancel leaves it untouched.
					if (cancelRequest != null && cancelRequest.CancellationPending) return false;
					SmoothLine(work, (long)y * width, 1, width, method, points);
					progress?.Invoke(++done * 100 / Math.Max(1, lines));
				}
			}
			if (smoothY)
			{
				for (int x = 0; x < width; x++)
				{
					if (cancelRequest != null && cancelRequest.CancellationPending) return false;
					SmoothLine(work, x, width, height, method, points);
					progress?.Invoke(++done * 100 / Math.Max(1, lines));
				}
			}
			// The output buffer is laid out like the image memory (bottom row first).
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double value = Math.Round(work[(long)y * width + x]);
					// Clamped before narrowing: −0.4 rounds to 0, and 65535.6 rounds to 65536 and
					// is clamped to 65535.
					output[(long)(height - 1 - y) * width + x] = (ushort)Math.Min(65535.0, Math.Max(0.0, value));
				}
			}
			return true;
		}

		private static void SmoothLine(double[] data, long start, int step, int count, SmoothingMethods method, int points)
		{
			// The line is copied out first so every output reads unsmoothed values of this line.
			double[] source = new double[count];
			for (int i = 0; i < count; i++)
			{
				source[i] = data[start + (long)i * step];
			}
			if (method == SmoothingMethods.ExponentialMovingAverage)
			{
				// points 9 gives alpha 0.2; points of 1 or less give alpha 1, which leaves the
				// line unchanged.
				double alpha = 2.0 / (Math.Max(1, points) + 1.0);
				double[] forward = new double[count];
				double[] backward = new double[count];
				for (int i = 0; i < count; i++)
				{
					// The forward and backward passes lag in opposite directions, and averaging
					// them cancels the shift.
					forward[i] = (i == 0) ? source[0] : alpha * source[i] + (1.0 - alpha) * forward[i - 1];
				}
				for (int i = count - 1; i >= 0; i--)
				{
					backward[i] = (i == count - 1) ? source[i] : alpha * source[i] + (1.0 - alpha) * backward[i + 1];
				}
				for (int i = 0; i < count; i++)
				{
					data[start + (long)i * step] = (forward[i] + backward[i]) * 0.5;
				}
			}
			else
			{
				// Triangle weights: points 5 gives half 2 and weights 1, 2, 3, 2, 1; at the ends
				// only existing neighbours count, and their own weights divide the sum.
				int half = Math.Max(0, points / 2);
				for (int i = 0; i < count; i++)
				{
					double sum = 0.0;
					double weights = 0.0;
					for (int k = -half; k <= half; k++)
					{
						int j = i + k;
						if (j < 0 || j >= count) continue;
						double weight = half + 1 - Math.Abs(k);
						sum += source[j] * weight;
						weights += weight;
					}
					// weights is never zero, because offset 0 always counts with weight half + 1.
					data[start + (long)i * step] = sum / weights;
				}
			}
		}
	}
}

namespace MiraTo.D3Viewer.Core.Utility
{
	public partial class D3Utility
	{
		/// <summary>最近傍で dest の大きさに拡大縮小します (8 ビット灰色)。</summary>
		private static void ResizeGray8(Dib src, Dib dest)
		{
			ResizeNearest(src, dest);
		}

		/// <summary>最近傍で dest の大きさに拡大縮小します (16 ビット灰色)。</summary>
		private static void ResizeGray16(Dib src, Dib dest)
		{
			ResizeNearest(src, dest);
		}

		private static void ResizeNearest(Dib src, Dib dest)
		{
			for (int y = 0; y < dest.Height; y++)
			{
				// Source index = source size × target index / target size, rounded down: shrinking
				// 100 to 40 wide maps x 3 to 7.
				int sy = src.Height * y / dest.Height;
				for (int x = 0; x < dest.Width; x++)
				{
					int sx = src.Width * x / dest.Width;
					// Copies at most three planes, and no more than src has.
					for (int plane = 0; plane < src.RBGPlane && plane < 3; plane++)
					{
						dest.SetPixel(x, y, (Dib.Plane)plane, src.GetPixel(sx, sy, (Dib.Plane)plane));
					}
				}
			}
		}

		/// <summary>RGBA (1 画素 4 バイト) の画像を最近傍で size に拡大縮小します。</summary>
		private static unsafe Dib ResizeRGBA32(Dib src, Size size)
		{
			// Each pixel moves as one 32-bit word, so the byte order stays the same; rows are
			// taken as unpadded.
			Dib dest = new Dib(size, ImageTypes.RGBA32);
			uint* srcBits = (uint*)src.DibBits.ToPointer();
			uint* destBits = (uint*)dest.DibBits.ToPointer();
			for (int y = 0; y < size.Height; y++)
			{
				int sy = src.Height * y / size.Height;
				for (int x = 0; x < size.Width; x++)
				{
					destBits[(long)y * size.Width + x] = srcBits[(long)sy * src.Width + src.Width * x / size.Width];
				}
			}
			return dest;
		}
	}
}

namespace MiraTo.D3Viewer.Core.D3Model
{
	public abstract partial class D3FlatFigureBase
	{
		/// <summary>
		/// 矩形の範囲の表面に、図形を描いたテクスチャを半透明で貼ります。表面の形に沿うよう格子に分けて描きます。
		/// </summary>
		public override void Render()
		{
			if (m_rectangle == null || m_texture == null || m_renderer == null)
			{
				return;
			}
			// The cast requires the OpenGL renderer, whose Vertices give the surface heights.
			D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;
			Rectangle bounds = m_rectangle.Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			// Cells are at least 1 pixel and about 50 per side: width 230 gives step 4, so 58
			// cells, the last covering 228 to 230.
			int stepX = Math.Max(1, bounds.Width / 50);
			int stepY = Math.Max(1, bounds.Height / 50);
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glEnable(Module1.GL_TEXTURE_2D);
			Module1.glEnable(Module1.GL_BLEND);
			Module1.glBlendFunc(Module1.GL_SRC_ALPHA, Module1.GL_ONE_MINUS_SRC_ALPHA);
			// The material colour is set before the texture is activated and the quads begin.
			m_renderer.SetMaterialColor(GetMaterialColor());
			m_texture.Activate();
			Module1.glBegin(Module1.GL_QUADS);
			for (int y = 0; y < bounds.Height; y += stepY)
			{
				int y1 = Math.Min(bounds.Height, y + stepY);
				for (int x = 0; x < bounds.Width; x += stepX)
				{
					int x1 = Math.Min(bounds.Width, x + stepX);
					// x1 and y1 are clipped to the bounds, so the last cell ends exactly at the
					// edge.
					SetTexturedVertex(renderer, bounds, x, y);
					SetTexturedVertex(renderer, bounds, x1, y);
					SetTexturedVertex(renderer, bounds, x1, y1);
					SetTexturedVertex(renderer, bounds, x, y1);
				}
			}
			Module1.glEnd();
			// Blend and texture are turned off again, while lighting stays off for whatever
			// renders next.
			Module1.glDisable(Module1.GL_BLEND);
			Module1.glDisable(Module1.GL_TEXTURE_2D);
		}

		private void SetTexturedVertex(D3ViewOpenGL renderer, Rectangle bounds, int x, int y)
		{
			// The texture coordinate is set from the offset inside the rectangle before its vertex
			// is issued.
			m_texture.SetPoint(new Point(x, y));
			Point3D vertex = renderer.Vertices.GetInterpolatedVertex(bounds.X + x, bounds.Y + y);
			// Raised by LineOffset so the figure draws above the surface it lies on instead of
			// tying with it in depth.
			Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z + LineOffset);
		}

		private static double LineOffset = 0.02;
	}

	public abstract partial class D3FlagBase
	{
		/// <summary>フラグの先端を、画面の位置 point に描かれている点の真上へ移します (高さは変えません)。</summary>
		public void MoveTip(Point point)
		{
			D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;
			Point3D basePosition = CalculateBasePosition();
			// Picks using the depth left by the last render; the tip follows only in X and Y and
			// stays relative to the base.
			Point3D target = renderer.GetD3Position(point);
			m_tipPos.X = target.X - basePosition.X;
			m_tipPos.Y = target.Y - basePosition.Y;
		}
	}
}
