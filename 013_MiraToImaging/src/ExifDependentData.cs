using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	/// <summary>
	/// 画像ファイルのExif依存データ
	/// </summary>
	public class ExifDependentData : IFormatDependentData, IDisposable
	{
		/// <summary>
		/// ネイティブ側が確保するExif情報のブロック
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiExifDependentData
		{
			/// <summary>Exif情報のデータ</summary>
			public IntPtr Data;
			/// <summary>Exif情報のバイト数</summary>
			public UInt32 Size;
		}

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern void VsiReleaseExifDependentData(ref VsiExifDependentData pData);

		internal unsafe VsiExifDependentData* pData = null;

		/// <summary>
		/// The native block is zero-filled, so the release call sees no data before a load.
		/// </summary>
		public unsafe ExifDependentData()
		{
			this.pData = (VsiExifDependentData*)Marshal.AllocHGlobal(sizeof(VsiExifDependentData));
			Kernel32.ZeroMemory((System.IntPtr)pData, (uint)sizeof(VsiExifDependentData));
		}

		public unsafe void Dispose()
		{
			if (this.pData == null)
			{
				return;
			}
			VsiReleaseExifDependentData(ref *pData);
			Marshal.FreeHGlobal((System.IntPtr)pData);
			this.pData = null;
		}
	}
}
