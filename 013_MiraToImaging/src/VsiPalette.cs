/*
 * Wraps a color palette block allocated by the DorveTra library. It fills the block from a managed
 * RGBQUAD array, a pseudo-color preset, or another native palette, and reads its count and colors
 * back through the VsiColorPalette layout. Every constructor allocates with VsiAllocPalette, and
 * Dispose frees the block.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.Win32;

namespace MiraTo.Imaging
{
	public class VsiPalette : IDisposable
	{
		#region Native Methods

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr VsiAllocPalette(uint uiCount);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr VsiFreePalette(IntPtr pPalette);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiGetPseudoColorPalette(VsiPseudoColorType type, IntPtr pPalette);

		#endregion

		internal IntPtr pPalette = IntPtr.Zero;

		/// <summary>
		/// Mirrors the native header, which is a count followed by a pointer to the color entries;
		/// Pack = 1 keeps the field offsets exactly as declared.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiColorPalette
		{
			public uint PaletteCount;
			public unsafe Gdi32.RGBQUAD* Palette;
		};

		/// <summary>
		/// The block is sized to palette.Length, and only Red, Green and Blue are copied into each
		/// entry.
		/// </summary>
		public unsafe VsiPalette(Gdi32.RGBQUAD[] palette)
		{
			pPalette = VsiAllocPalette((uint)palette.Length);

			var paletteData = PtrToPaletteStruct(pPalette);

			for (int i = 0; i < palette.Length; i++)
			{
				paletteData.Palette[i].Red = palette[i].Red;
				paletteData.Palette[i].Green = palette[i].Green;
				paletteData.Palette[i].Blue = palette[i].Blue;
			}
		}

		public VsiPalette(VsiPseudoColorType type)
		{
			// Accepts type values 0 through 14; for example, 15 throws before anything is
			// allocated.
			if ((int)type < 0 || (int)type >= 15)
				throw new ArgumentOutOfRangeException();

			pPalette = VsiAllocPalette(256);

			VsiGetPseudoColorPalette(type, pPalette);
		}

		/// <summary>
		/// Allocates 256 entries and bounds the copy by the new block's PaletteCount.
		/// </summary>
		internal unsafe VsiPalette(IntPtr p)
		{
			pPalette = VsiAllocPalette(256);

			var pSrcPaletteData = PtrToPaletteStruct(p);
			var pDstPaletteData = PtrToPaletteStruct(pPalette);

			for (int i = 0; i < pDstPaletteData.PaletteCount; i++)
			{
				pDstPaletteData.Palette[i].Red = pSrcPaletteData.Palette[i].Red;
				pDstPaletteData.Palette[i].Green = pSrcPaletteData.Palette[i].Green;
				pDstPaletteData.Palette[i].Blue = pSrcPaletteData.Palette[i].Blue;
			}
		}

		#region IDisposable

		public void Dispose()
		{
			// Zeroing the pointer after freeing lets a second Dispose call skip VsiFreePalette.
			if (pPalette != IntPtr.Zero)
			{
				VsiFreePalette(pPalette);
				pPalette = IntPtr.Zero;
			}
		}

		#endregion

		/// <summary>
		/// Count and GetColor marshal the header from native memory again on every call.
		/// </summary>
		public uint Count => PtrToPaletteStruct(pPalette).PaletteCount;

		public unsafe Gdi32.RGBQUAD GetColor(int index) => PtrToPaletteStruct(pPalette).Palette[index];

		// Internal helper methods
		private static VsiColorPalette PtrToPaletteStruct(IntPtr pImageData) => (VsiColorPalette)Marshal.PtrToStructure(pImageData, typeof(VsiColorPalette));
	}
}
