/*
 * Declares a Pack=1 text-drawing struct for native calls, with a FontName buffer of
 * VsiFontNameLength * 2 = 200 bytes, and the bit flags for its Modifier field, where Bold |
 * Underline gives 0x5.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using MiraTo.Win32;

namespace MiraTo
{
	public class VsiFileIOFrn
	{
		const Int32 VsiFontNameLength = 100;
		
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct VsiFrnDrawingTextProperty {
			public Int32	FontSize;
			public Gdi32.COLORREF	Color;
			public UInt32	Modifier;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=VsiFileIOFrn.VsiFontNameLength*2)]
			public byte[]	FontName;
			public Int32	DrawBackground;
			public Gdi32.COLORREF	BackColor;

			/// <summary>
			/// Creates FontName at the 200-byte length that SizeConst declares.
			/// </summary>
			public void	AllocFontName()
			{
				FontName = new byte[VsiFontNameLength * 2];
			}
		};

		[Flags]
		public enum VsiFontModifier : uint
		{
			Bold		= 0x1,
			Italic		= 0x2,
			Underline	= 0x4,
			Edge		= 0x8,
		}
	}
}
