/*
 * Low-level pixel storage and access for DIB images. Dib allocates header, palette and pixels in
 * one block, and PeepPixel and PokePixel turn a top-down (x, y, plane) into a byte address in the
 * bottom-up, blue-first memory; SetPixel, GetBitmap and Clone build on them. The stream classes
 * keep a current-line pointer that MoveY sets and that the ReadValue and WriteValue overloads
 * without a line argument use, so MoveY has to come first. MaskData stores one bit per pixel in a
 * Dib, with the most significant bit leftmost.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dip
{
	/// <summary>
	/// DIB の画素配置の情報です。行は詰めて並び、1 行のバイト数はビット数 × 幅 / 8 です。
	/// </summary>
	public class ImageInfomation
	{
		public ImageInfomation(int width, int height, int bitCount)
		{
			Width = width;
			Height = height;
			BitCount = bitCount;
		}

		public int Width { get; }
		public int Height { get; }
		public int BitCount { get; }

		/// <summary>1 行のバイト数です。</summary>
		public int AbsWidthBytes
		{
			// Packed with no row padding: 24 bits × 10 wide gives 30 bytes.
			get { return BitCount * Width / 8; }
		}
	}
}

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Dib の画素の確保・読み書きです。画素は DIB の情報ヘッダとパレットの後ろに、DIB と同じく下の行から詰めて並びます
	/// (行 y はメモリの Height - 1 - y 行目です)。
	/// 1 画素の面は DIB の並び (青、緑、赤) で、2 バイトの画素は 16 ビット値です。
	/// </summary>
	public partial class Dib
	{
		public Dip.ImageInfomation Infomation
		{
			// A new object is built on every get.
			get { return new Dip.ImageInfomation(m_size.Width, m_size.Height, m_iBitCount); }
		}

		/// <summary>情報ヘッダ、パレットと画素の領域を DibMemoryManager から確保します。</summary>
		static unsafe MemoryBlock AllocDIB(int width, int height, ImageTypes type)
		{
			ImageBitInfo info = GetImageBitInfo(type);
			int bitCount = info.iBitCount;
			// Takes the larger of the native allocation size and header + 1024-byte palette (for 8
			// bits or less) + pixels, so either layout fits.
			int size = Math.Max(Module1.GetDIBAllocSize(width, height, bitCount),
				sizeof(tagBITMAPINFOHEADER) + ((bitCount <= 8) ? 256 * 4 : 0) + info.GetImageSize(new Size(width, height)));
			MemoryBlock block = DibMemoryManager.Allocate((ulong)size);
			// The header is written in place at the start of the block.
			Module1.InitDIBHeader((sbyte*)block.Address.ToPointer(), width, height, bitCount);
			return block;
		}

		/// <summary>面 plane の、画素の先頭からのバイト位置です。</summary>
		int GetPlaneOffset(int plane)
		{
			// Colour planes are stored reversed: with 1 byte, R (plane 0) sits at offset 2 and B
			// (plane 2) at 0; other plane counts use plane × bytes.
			return (m_iRGBPlane >= 3) ? (2 - plane) * m_iBytes : plane * m_iBytes;
		}

		unsafe int PeepPixel(sbyte* bits, int x, int y, int plane)
		{
			// Row y is memory row Height − 1 − y, so with height 10, y 0 is row 9; x and y must
			// lie inside the image.
			byte* p = (byte*)bits + ((long)(m_size.Height - 1 - y) * m_size.Width + x) * m_iRGBPlane * m_iBytes + GetPlaneOffset(plane);
			// A 2-byte pixel is read as one 16-bit value in machine byte order.
			return (m_iBytes == 2) ? *(ushort*)p : *p;
		}

		unsafe void PokePixel(sbyte* bits, int x, int y, int plane, int value)
		{
			byte* p = (byte*)bits + ((long)(m_size.Height - 1 - y) * m_size.Width + x) * m_iRGBPlane * m_iBytes + GetPlaneOffset(plane);
			// Only the low 16 or 8 bits of value are stored, depending on the pixel size.
			if (m_iBytes == 2)
			{
				*(ushort*)p = (ushort)value;
			}
			else
			{
				*p = (byte)value;
			}
		}

		public unsafe void SetPixel(int x, int y, Dib.Plane plane, int value)
		{
			PokePixel((sbyte*)m_pDibBits.ToPointer(), x, y, (int)plane, value);
		}

		/// <summary>画素の全バイトを value にします。</summary>
		public unsafe void Clear(int value)
		{
			byte* p = (byte*)m_pDibBits.ToPointer();
			int size = DibSize;
			for (int index = 0; index < size; index++)
			{
				// Only the low byte of value is used.
				p[index] = (byte)value;
			}
		}

		/// <summary>矩形の部分を 24 ビットの Bitmap にします。16 ビットの値は上位 8 ビットにします。</summary>
		public unsafe Bitmap GetBitmap(Rectangle rect)
		{
			Bitmap bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, rect.Width, rect.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			try
			{
				sbyte* bits = (sbyte*)m_pDibBits.ToPointer();
				byte[] table = (m_iBytes == 2) ? Table16To8bit : null;
				for (int y = 0; y < rect.Height; y++)
				{
					byte* line = (byte*)data.Scan0 + (long)y * data.Stride;
					for (int x = 0; x < rect.Width; x++)
					{
						for (int plane = 0; plane < 3; plane++)
						{
							// Grey images repeat plane 0 in all three channels.
							int value = PeepPixel(bits, rect.X + x, rect.Y + y, (m_iRGBPlane >= 3) ? plane : 0);
							// The bitmap stores B, G, R, so plane 0 (R) goes to byte 2.
							line[x * 3 + 2 - plane] = (table != null) ? table[value] : (byte)value;
						}
					}
				}
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}

		/// <summary>同じ大きさ・種類の画像を確保して画素を複製します。</summary>
		public unsafe object Clone()
		{
			Dib dib = new Dib(m_size, m_enmImageType);
			// Both buffers have the same size, because the clone has this image's size and type.
			Buffer.MemoryCopy(m_pDibBits.ToPointer(), dib.m_pDibBits.ToPointer(), dib.DibSize, DibSize);
			return dib;
		}
	}

	internal abstract partial class DibStream
	{
		/// <summary>画素の先頭と、現在の行のメモリ上の行番号です (派生クラスが行の位置を求めるのに使います)。</summary>
		protected unsafe void* m_pV;
		protected int m_lineY;

		public virtual unsafe void MoveY(int y)
		{
			// m_pV and m_lineY are refreshed for derived classes before the line pointer.
			m_pV = m_image.DibBits.ToPointer();
			m_lineY = m_image.Height - 1 - y;
			// Every later call without a line argument works on m_currentLine.
			m_currentLine = (byte*)GetLine(y);
		}

		/// <summary>行 y の先頭です (下の行からメモリに並びます)。</summary>
		public virtual unsafe void* GetLine(int y)
		{
			// Each row is m_stride bytes, counted back from the last memory row.
			return (byte*)m_image.DibBits.ToPointer() + (long)m_stride * (m_image.Height - 1 - y);
		}
	}

	partial class DibGrayStream
	{
		/// <summary>灰色の値には 3 色の平均を書きます。</summary>
		public unsafe override void WriteValue(void* pLine, int x, byte r, byte g, byte b)
		{
			*((byte*)pLine + x) = (byte)((r + g + b) / 3);
		}

		/// <summary>
		/// Works on the line set by the last MoveY.
		/// </summary>
		public unsafe override void WriteValue(int x, byte r, byte g, byte b)
		{
			WriteValue(m_currentLine, x, r, g, b);
		}

		/// <summary>現在の行の x の値です。</summary>
		public unsafe int ReadValue(int x)
		{
			// One byte per pixel, so x is the byte offset.
			return *(m_currentLine + x);
		}
	}

	internal partial class DibRgbStream
	{
		public unsafe override void ReadValue(void* pLine, int x, byte* r, byte* g, byte* b)
		{
			// 3 bytes per pixel in B, G, R order.
			byte* p = (byte*)pLine + x * 3;
			*b = p[0];
			*g = p[1];
			*r = p[2];
		}

		public unsafe override void ReadValue(int x, byte* r, byte* g, byte* b)
		{
			ReadValue(m_currentLine, x, r, g, b);
		}

		public unsafe override void WriteValue(void* pLine, int x, byte r, byte g, byte b)
		{
			byte* p = (byte*)pLine + x * 3;
			p[0] = b;
			p[1] = g;
			p[2] = r;
		}

		public unsafe override void WriteValue(int x, byte r, byte g, byte b)
		{
			WriteValue(m_currentLine, x, r, g, b);
		}
	}

	partial class BitmapStream
	{
		public virtual unsafe void MoveY(int y)
		{
			m_currentLine = (byte*)GetLine(y);
		}

		/// <summary>ロックした 24 ビットの行の先頭です (行の幅は Dib.GetScanSize)。</summary>
		public virtual unsafe void* GetLine(int y)
		{
			// Bitmap rows run top-down, unlike the DIB, so no flip is needed here.
			return (byte*)m_bitmapData.Scan0.ToPointer() + (long)m_stride * y;
		}

		public virtual unsafe void ReadValue(void* pLine, int x, byte* r, byte* g, byte* b)
		{
			byte* p = (byte*)pLine + x * 3;
			*b = p[0];
			*g = p[1];
			*r = p[2];
		}

		public virtual unsafe void ReadValue(int x, byte* r, byte* g, byte* b)
		{
			ReadValue(m_currentLine, x, r, g, b);
		}

		public virtual unsafe void WriteValue(void* pLine, int x, byte r, byte g, byte b)
		{
			byte* p = (byte*)pLine + x * 3;
			p[0] = b;
			p[1] = g;
			p[2] = r;
		}

		public virtual unsafe void WriteValue(int x, byte r, byte g, byte b)
		{
			WriteValue(m_currentLine, x, r, g, b);
		}
	}

	public partial class MaskData
	{
		/// <summary>(x, y) のビット (各行は 8 画素 1 バイト、上位ビットが左) です。</summary>
		public unsafe bool GetValue(int x, int y)
		{
			// x >> 3 picks the byte and 0x80 >> (x & 7) the bit: x 10 gives byte 1 and mask 0x20;
			// rows are addressed top-down at m_stride.
			byte* p = (byte*)m_data.DibBits.ToPointer() + (long)y * m_stride + (x >> 3);
			return (*p & (0x80 >> (x & 7))) != 0;
		}

		public unsafe void SetValue(int x, int y, bool value)
		{
			byte* p = (byte*)m_data.DibBits.ToPointer() + (long)y * m_stride + (x >> 3);
			if (value)
			{
				*p = (byte)(*p | (0x80 >> (x & 7)));
			}
			else
			{
				*p = (byte)(*p & ~(0x80 >> (x & 7)));
			}
		}

		public object Clone()
		{
			// Copied bit by bit through GetValue and SetValue.
			MaskData clone = new MaskData(m_width, m_height, false);
			for (int y = 0; y < m_height; y++)
			{
				for (int x = 0; x < m_width; x++)
				{
					clone.SetValue(x, y, GetValue(x, y));
				}
			}
			return clone;
		}
	}
}
