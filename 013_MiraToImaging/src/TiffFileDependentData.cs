/*
 * Owns a zero-filled unmanaged block laid out like the native TIFF dependent data and exposes it
 * to internal code as a raw pointer. Dispose first releases the embedded Exif data through the
 * native call, then frees the block and sets the pointer to null, so repeated calls return early.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;
namespace MiraTo.Imaging
{
	public unsafe class TiffFileDependentData : IFormatDependentData, IDisposable
	{
		internal VsiTiffDependentData* pData = null;
		
		#region TIFFデバイス依存データ

		/// <summary>
		/// .tiffファイルのデバイス依存データ
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiTiffDependentData
		{
			/// <summary>アプリケーション名</summary>
			public IntPtr ApplicationName;

			/// <summary>アプリケーションのバージョン</summary>
			public IntPtr ApplicationVersion;

			/// <summary>Exifの情報</summary>
			public ExifDependentData.VsiExifDependentData Exif;

		};
		#endregion

		public TiffFileDependentData()
		{
            // Zero-filling leaves both name pointers and the Exif part at zero until native code
            // fills them.
            pData = (VsiTiffDependentData*)Marshal.AllocHGlobal(sizeof(VsiTiffDependentData));
            Kernel32.ZeroMemory((IntPtr)pData, (uint)sizeof(VsiTiffDependentData));
		}

		#region IDisposable メンバ

		public void Dispose()
		{
            if (pData == null)
                return;
            // The Exif contents are released before the block that contains them is freed.
            ExifDependentData.VsiReleaseExifDependentData(ref pData->Exif);
            Marshal.FreeHGlobal((IntPtr)pData);
            pData = null;
		}

		#endregion
	}
}
