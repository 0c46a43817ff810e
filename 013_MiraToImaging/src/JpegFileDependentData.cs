/*
 * Owns one unmanaged, zero-filled block that holds JPEG Exif data. The block is allocated in the
 * constructor and released in Dispose.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	public class JpegFileDependentData : IFormatDependentData, IDisposable
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct VsiJpegDependentData
		{
			public ExifDependentData.VsiExifDependentData Exif;
		}
		internal unsafe VsiJpegDependentData* pData = null;

		public unsafe JpegFileDependentData()
		{
			this.pData = (VsiJpegDependentData*)Marshal.AllocHGlobal(sizeof(VsiJpegDependentData));
			// AllocHGlobal does not clear memory, so the whole block is zeroed before any field is
			// read.
			Kernel32.ZeroMemory((System.IntPtr)pData, (uint)sizeof(VsiJpegDependentData));
		}

		public unsafe void Dispose()
		{
			// The Exif contents are released before the block holding them is freed. Reversing the
			// order would pass freed memory to the release call.
			ExifDependentData.VsiReleaseExifDependentData(ref pData->Exif);
			Marshal.FreeHGlobal((System.IntPtr)pData);
		}
	}
}
