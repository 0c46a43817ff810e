using System;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D3Viewer.Core.ArrayData;

/// <summary>
/// Module1's members that the managed files call and MODULE1.cs does not hold: the block-array
/// helpers, the DIB helpers and the OpenGL enum values.
/// </summary>
internal partial class Module1
{
	internal const uint GL_LINES = 0x0001;
	internal const uint GL_TRIANGLES = 0x0004;
	internal const uint GL_QUADS = 0x0007;
	internal const uint GL_SRC_ALPHA = 0x0302;
	internal const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
	internal const uint GL_FRONT_AND_BACK = 0x0408;
	internal const uint GL_LIGHTING = 0x0B50;
	internal const uint GL_BLEND = 0x0BE2;
	internal const uint GL_TEXTURE_2D = 0x0DE1;
	internal const uint GL_FILL = 0x1B02;

	#region block arrays

	internal static unsafe bool AllocateInBlocks(BlockByteArray* b, int dataCount, int blockSize)
	{
		return BlockArray.Allocate(&b->Array, dataCount, blockSize, sizeof(byte));
	}

	internal static unsafe bool AllocateInBlocks(BlockUshortArray* b, int dataCount, int blockSize)
	{
		return BlockArray.Allocate(&b->Array, dataCount, blockSize, sizeof(ushort));
	}

	internal static unsafe bool AllocateInBlocks(BlockIntArray* b, int dataCount, int blockSize)
	{
		return BlockArray.Allocate(&b->Array, dataCount, blockSize, sizeof(int));
	}

	internal static unsafe bool AllocateInBlocks(BlockFloatArray* b, int dataCount, int blockSize)
	{
		return BlockArray.Allocate(&b->Array, dataCount, blockSize, sizeof(float));
	}

	/// <summary>Sets every byte of the array to value.</summary>
	internal static unsafe void SetAllByte(BlockByteArray* b, byte value)
	{
		for (int i = 0; i < b->Array.BlockCount; i++)
		{
			BlockArray.Fill(b->Array.Blocks[i], BlockArray.BlockLength(&b->Array, i), value);
		}
	}

	/// <summary>Copies src into dest.</summary>
	internal static unsafe void CopyByte(BlockByteArray* src, BlockByteArray* dest)
	{
		BlockArray.Copy(&src->Array, &dest->Array);
	}

	/// <summary>Sets every element of the array to value.</summary>
	internal static unsafe void SetAllUshort(BlockUshortArray* b, ushort value)
	{
		for (int i = 0; i < b->Array.Count; i++)
		{
			*(ushort*)BlockArray.At(&b->Array, i) = value;
		}
	}

	/// <summary>Copies all elements, in order, to contiguous memory at dest.</summary>
	internal static unsafe void CopyUshort(BlockUshortArray* src, IntPtr dest)
	{
		BlockArray.CopyContiguous(&src->Array, (byte*)dest.ToPointer(), true);
	}

	internal static unsafe void CopyUshort(BlockUshortArray* src, BlockUshortArray* dest)
	{
		BlockArray.Copy(&src->Array, &dest->Array);
	}

	/// <summary>Fills the array from contiguous memory at src.</summary>
	internal static unsafe void CopyUshortFrom(BlockUshortArray* dest, IntPtr src)
	{
		BlockArray.CopyContiguous(&dest->Array, (byte*)src.ToPointer(), false);
	}

	#endregion

	#region DIB

	/// <summary>
	/// Bit count of a DIB type code: 0 is 8-bit with palette, 1 is 24-bit RGB, 3 is 16-bit grey
	/// and 4 is 48-bit RGB.
	/// </summary>
	internal static int GetDIBBitCount(int type)
	{
		switch (type)
		{
		case 0:
			return 8;
		case 1:
			return 24;
		case 3:
			return 16;
		case 4:
			return 48;
		default:
			throw new ArgumentException("type");
		}
	}

	/// <summary>Bytes of one DIB row: rows are padded to whole 4-byte units.</summary>
	internal static int GetDIBStride(int width, int bitCount)
	{
		return (width * bitCount + 31) / 32 * 4;
	}

	/// <summary>
	/// Writes a bottom-up BITMAPINFOHEADER for the size and bit count; an 8-bit DIB gets a grey
	/// palette.
	/// </summary>
	internal static unsafe void InitDIBHeader(sbyte* lpbi, int width, int height, int bitCount)
	{
		tagBITMAPINFOHEADER* header = (tagBITMAPINFOHEADER*)lpbi;
		header->biSize = (uint)sizeof(tagBITMAPINFOHEADER);
		header->biWidth = width;
		header->biHeight = height;
		header->biPlanes = 1;
		header->biBitCount = (ushort)bitCount;
		header->biCompression = 0;
		header->biSizeImage = (uint)(GetDIBStride(width, bitCount) * height);
		header->biXPelsPerMeter = 0;
		header->biYPelsPerMeter = 0;
		header->biClrUsed = 0;
		header->biClrImportant = 0;
		tagRGBQUAD* palette = (tagRGBQUAD*)(lpbi + header->biSize);
		int colors = DIBNumColors(lpbi);
		for (int i = 0; i < colors; i++)
		{
			palette[i].rgbBlue = (byte)i;
			palette[i].rgbGreen = (byte)i;
			palette[i].rgbRed = (byte)i;
			palette[i].rgbReserved = 0;
		}
	}

	/// <summary>Bytes a packed DIB (header, palette and bits) of the size and bit count takes.</summary>
	internal static unsafe int GetDIBAllocSize(int width, int height, int bitCount)
	{
		int colors = (bitCount <= 8) ? (1 << bitCount) : 0;
		return sizeof(tagBITMAPINFOHEADER) + colors * sizeof(tagRGBQUAD) + GetDIBStride(width, bitCount) * height;
	}

	/// <summary>Allocates a packed DIB as a global memory handle.</summary>
	internal static unsafe HDIB__* AllocDIB(int width, int height, int type)
	{
		int bitCount = GetDIBBitCount(type);
		void* handle = GlobalAlloc(66u, (ulong)GetDIBAllocSize(width, height, bitCount));
		if (handle == null)
		{
			return null;
		}
		InitDIBHeader((sbyte*)GlobalLock(handle), width, height, bitCount);
		GlobalUnlock(handle);
		return (HDIB__*)handle;
	}

	/// <summary>Palette entries of a DIB: biClrUsed when set, else 2 to the bit count up to 8 bits, else 0.</summary>
	internal static unsafe ushort DIBNumColors(sbyte* lpbi)
	{
		tagBITMAPINFOHEADER* header = (tagBITMAPINFOHEADER*)lpbi;
		if (header->biClrUsed != 0)
		{
			return (ushort)header->biClrUsed;
		}
		switch (header->biBitCount)
		{
		case 1:
			return 2;
		case 4:
			return 16;
		case 8:
			return 256;
		default:
			return 0;
		}
	}

	/// <summary>Copies the palette (as many entries as the DIB has) into the header's colour table.</summary>
	internal static unsafe void SetDIBPalette(tagBITMAPINFO* lpbi, tagRGBQUAD* rgbQuad)
	{
		int colors = DIBNumColors((sbyte*)lpbi);
		tagRGBQUAD* table = &lpbi->bmiColors;
		for (int i = 0; i < colors; i++)
		{
			table[i] = rgbQuad[i];
		}
	}

	/// <summary>The pixel bits follow the header and the palette.</summary>
	internal static unsafe sbyte* FindDIBBits(sbyte* lpbi)
	{
		return lpbi + *(int*)lpbi + PaletteSize(lpbi);
	}

	#endregion

	/// <summary>
	/// True when point lies on the outer side of the plane through start, end and center, that is
	/// when the edge start-end is not the outermost edge of the convex hull seen from center.
	/// </summary>
	internal static bool IsConvexMost(Vector3D start, Vector3D end, Vector3D center, Vector3D point)
	{
		Vector3D normal = (end - start) * (center - start);
		return Vector3D.InnerProduct(normal, point - start) > 0.0;
	}
}
