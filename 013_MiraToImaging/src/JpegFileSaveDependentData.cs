/*
 * Owns one unmanaged, zero-filled block that holds the JPEG save quality and Exif data. Quality
 * reads and writes that memory directly. Dispose releases the Exif contents and then frees the
 * block.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	public class JpegFileSaveDependentData : IFormatDependentData, IDisposable
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct VsiJpegSaveDependentData
		{
			public int Quality;
			public ExifDependentData.VsiExifDependentData Exif;
		}
		internal unsafe VsiJpegSaveDependentData* pData = null;

		public unsafe JpegFileSaveDependentData()
		{
			this.pData = (VsiJpegSaveDependentData*)Marshal.AllocHGlobal(sizeof(VsiJpegSaveDependentData));
			Kernel32.ZeroMemory((System.IntPtr)pData, (uint)sizeof(VsiJpegSaveDependentData));

			// Quality is set after zeroing, so a new instance starts at 75. Neither the
			// constructor nor the setter checks its range.
			pData->Quality = 75;
		}

		public unsafe void Dispose()
		{
			// The Exif contents must be released while the block is still allocated, so the free
			// comes last.
			ExifDependentData.VsiReleaseExifDependentData(ref pData->Exif);
			Marshal.FreeHGlobal((System.IntPtr)pData);
		}

		public unsafe int Quality
		{
			get { return this.pData->Quality; }
			set { this.pData->Quality = value; }
		}
	}
}
