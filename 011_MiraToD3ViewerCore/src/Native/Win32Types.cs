/*
 * Gives native declarations fixed, blittable shapes to point to or to pass by reference. The
 * handle structs exist only so that a typed pointer can be formed. Every other struct is
 * Sequential, so its fields sit in declaration order with natural alignment and must match the
 * Win32 layout field for field. Structs holding IntPtr or UIntPtr fields change size between
 * 32-bit and 64-bit processes.
 */
using System;
using System.Runtime.InteropServices;

// Win32 / OpenGL / libtiff handle and structure types that Module1's native declarations take.
// The handles are opaque: they are only passed around as pointers. The structures keep the
// Windows SDK layouts.

internal struct HDC__ { private int unused; }
internal struct HGLRC__ { private int unused; }
internal struct HWND__ { private int unused; }
internal struct HBITMAP__ { private int unused; }
internal struct HDIB__ { private int unused; }
internal struct HINSTANCE__ { private int unused; }
/// <summary>
/// Its only field is pointer-sized and sits at offset 0, where a COM object keeps its vtable
/// pointer.
/// </summary>
internal struct IUnknown { private IntPtr lpVtbl; }
/// <summary>libtiff's TIFF handle.</summary>
internal struct tiff { private int unused; }

/// <summary>
/// The fields are 4 + 2 + 2 + 8 bytes, 16 in all, with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct _GUID
{
	public uint Data1;
	public ushort Data2;
	public ushort Data3;
	/// <summary>
	/// A fixed buffer keeps the eight bytes inline, so the struct stays blittable; touching it
	/// needs an unsafe context.
	/// </summary>
	public unsafe fixed byte Data4[8];
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagRGBQUAD
{
	public byte rgbBlue;
	public byte rgbGreen;
	public byte rgbRed;
	public byte rgbReserved;
}

/// <summary>
/// Eleven fields total 40 bytes with no padding, the size Win32 callers put in biSize.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagBITMAPINFOHEADER
{
	public uint biSize;
	public int biWidth;
	public int biHeight;
	public ushort biPlanes;
	public ushort biBitCount;
	public uint biCompression;
	public uint biSizeImage;
	public int biXPelsPerMeter;
	public int biYPelsPerMeter;
	public uint biClrUsed;
	public uint biClrImportant;
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagBITMAPINFO
{
	public tagBITMAPINFOHEADER bmiHeader;
	/// <summary>
	/// Only the first palette entry is declared, as in the Win32 one-element array; any further
	/// entries must follow it in memory.
	/// </summary>
	public tagRGBQUAD bmiColors;
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagSIZE
{
	public int cx;
	public int cy;
}

/// <summary>
/// Eight bytes of leading fields, twenty single bytes and three masks make 40 bytes, the value
/// nSize is expected to hold.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagPIXELFORMATDESCRIPTOR
{
	public ushort nSize;
	public ushort nVersion;
	public uint dwFlags;
	public byte iPixelType;
	public byte cColorBits;
	public byte cRedBits;
	public byte cRedShift;
	public byte cGreenBits;
	public byte cGreenShift;
	public byte cBlueBits;
	public byte cBlueShift;
	public byte cAlphaBits;
	public byte cAlphaShift;
	public byte cAccumBits;
	public byte cAccumRedBits;
	public byte cAccumGreenBits;
	public byte cAccumBlueBits;
	public byte cAccumAlphaBits;
	public byte cDepthBits;
	public byte cStencilBits;
	public byte cAuxBuffers;
	public byte iLayerType;
	public byte bReserved;
	public uint dwLayerMask;
	public uint dwVisibleMask;
	public uint dwDamageMask;
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagTEXTMETRICA
{
	public int tmHeight;
	public int tmAscent;
	public int tmDescent;
	public int tmInternalLeading;
	public int tmExternalLeading;
	public int tmAveCharWidth;
	public int tmMaxCharWidth;
	public int tmWeight;
	public int tmOverhang;
	public int tmDigitizedAspectX;
	public int tmDigitizedAspectY;
	public byte tmFirstChar;
	public byte tmLastChar;
	public byte tmDefaultChar;
	public byte tmBreakChar;
	public byte tmItalic;
	public byte tmUnderlined;
	public byte tmStruckOut;
	public byte tmPitchAndFamily;
	public byte tmCharSet;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _GLYPHMETRICS
{
	public uint gmBlackBoxX;
	public uint gmBlackBoxY;
	public int gmptGlyphOriginX;
	public int gmptGlyphOriginY;
	public short gmCellIncX;
	public short gmCellIncY;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _MAT2
{
	// Each entry is a FIXED value: fract (ushort) then value (short).
	public ushort eM11Fract;
	/// <summary>
	/// Value 1 with fract 0 is 1.0, and value 0 with fract 32768 is 0.5, so an identity matrix sets
	/// eM11 and eM22 to 1.0 and the rest to 0.
	/// </summary>
	public short eM11Value;
	public ushort eM12Fract;
	public short eM12Value;
	public ushort eM21Fract;
	public short eM21Value;
	public ushort eM22Fract;
	public short eM22Value;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _MEMORYSTATUS
{
	/// <summary>
	/// Two uint fields then six pointer-sized ones make 32 bytes in a 32-bit process and 56 in a
	/// 64-bit one.
	/// </summary>
	public uint dwLength;
	public uint dwMemoryLoad;
	public UIntPtr dwTotalPhys;
	public UIntPtr dwAvailPhys;
	public UIntPtr dwTotalPageFile;
	public UIntPtr dwAvailPageFile;
	public UIntPtr dwTotalVirtual;
	public UIntPtr dwAvailVirtual;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _OVERLAPPED
{
	public UIntPtr Internal;
	public UIntPtr InternalHigh;
	/// <summary>
	/// Offset and OffsetHigh are the low and high 32 bits of the file position.
	/// </summary>
	public uint Offset;
	public uint OffsetHigh;
	public IntPtr hEvent;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _SECURITY_ATTRIBUTES
{
	public uint nLength;
	public IntPtr lpSecurityDescriptor;
	/// <summary>
	/// A Win32 BOOL: 0 is false, and any other value is true.
	/// </summary>
	public int bInheritHandle;
}

/// <summary>OLE VARIANT: the type tag, three reserved words and an 8-byte value (16 bytes on x86, 24 on 64-bit for the record form).</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagVARIANT
{
	public ushort vt;
	public ushort wReserved1;
	public ushort wReserved2;
	public ushort wReserved3;
	public IntPtr value;
	public IntPtr record;
}
