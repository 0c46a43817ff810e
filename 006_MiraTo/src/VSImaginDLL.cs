/*
 * Collects the P/Invoke declarations for the imaging DLL: the layout of the image header, the mask
 * byte values, the DLL names, and extern functions for allocating, comparing, filling, accessing
 * pixels and converting images to DIBs. Images travel as IntPtr handles, which callers read as
 * VsiImageData through Marshal.PtrToStructure. Two helpers compute DIB row widths.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo
{
	public static class VSImaginDLL
	{
		/// <summary>
		/// 画像の生データにアクセスする構造体です。
		/// VsiBindImageDataやVsiAllocImageData等で取得したポインタは、
		/// この構造体をMarshal.PtrToStructureで取得して参照します。
		/// 画像データのバイト数は、Stride * Height です。
		/// </summary>

		#region Structure
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct VsiImageData {
			/// <summary>
			/// Because of the sequential layout with Pack=1, the fields follow one another with no
			/// padding, so their order and sizes must match the native structure exactly.
			/// </summary>
			public Int32 Width;					// 画素数（横）
			public Int32 Height;				// 画素数（縦）
			/// <summary>
			/// Rows are stepped through by Stride, which is kept as its own field apart from Width
			/// * BytesPerPixel.
			/// </summary>
			public Int32 Stride;				// 画像メモリデータ幅（横バイト数）
			public Int32 BytesPerPixel;			// 画素のバイト数
			public VsiOrigin Origin;			// 原点位置
			public VsiPixelFormat PixelFormat;	// ピクセルフォーマット
			/// <summary>
			/// The IntPtr fields are 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, so
			/// the size of the struct depends on the bitness of the process.
			/// </summary>
			public IntPtr Scan0;				// 画像データポインタ
			public IntPtr Palette;				// インデックスカラーのパレット（2^PixelFormat.GetDepth()個の構造）
			public IntPtr Reserved;             // 本来は３次元データが想定されていたが、頃合いを見て開発するという
        }
		#endregion

		#region 基本定義

		/// <summary>
		/// マスク領域判定値
		/// </summary>
		public const Byte VsiMaskOff = 0;	// マスク外
		/// <summary>
		/// Mask images use these two byte values to mark pixels outside and inside the mask.
		/// </summary>
		public const Byte VsiMaskOn = 255;	// マスク内

		/// <summary>
		/// The DllImport attributes in these files name this constant, and attribute arguments must
		/// be compile-time constants, so it stays a const.
		/// </summary>
		public const string DllName = "DorveTra.dll";
		public const string MathDllName = "VSMath.dll";
		#endregion

		#region コアメソッド

		/// <summary>
		/// The allocation functions return an unmanaged pointer to a VsiImageData header. The Ex
		/// form also takes the origin and a memory mode.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiAllocImageData(Int32 nWidth, Int32 nHeight, VsiPixelFormat format);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiAllocImageDataEx(Int32 nWidth, Int32 nHeight, VsiPixelFormat format, VsiOrigin origin, VsiMemMode nMemMode);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiFreeImageData(IntPtr pImageData);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiAllocImageDataHeader();
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiFreeImageDataHeader(IntPtr pImageData);
		/// <summary>
		/// Fills an existing header with the given size, format, origin and a scan pointer supplied
		/// by the caller, so that the header refers to pixel memory the caller already has.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern void VsiBindImageData(IntPtr pImageData, Int32 width, Int32 height, VsiPixelFormat format, VsiOrigin origin, IntPtr pScan0);

		/// <summary>
		/// Each comparison takes two image handles and returns a bool for one property: size, pixel
		/// format, origin or pixel contents.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsSameSize(IntPtr pImageData1, IntPtr pImageData2);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsSamePixelFormat(IntPtr pImageData1, IntPtr pImageData2);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsSameOrigin(IntPtr pImageData1, IntPtr pImageData2);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsSamePixelData(IntPtr pImageData1, IntPtr pImageData2);

		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsFormatGrayscale(VsiPixelFormat format);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsFormatBgr(VsiPixelFormat format);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiIsFormatIndexed(VsiPixelFormat format);

		[DllImport(VSImaginDLL.DllName)]
		public static extern UInt32 VsiGetMaxVal(VsiPixelFormat format);
		[DllImport(VSImaginDLL.DllName)]
		public static extern UInt32 VsiGetDepth(VsiPixelFormat format);
		[DllImport(VSImaginDLL.DllName)]
		public static extern Int32 VsiGetBytesPerPixel(VsiPixelFormat format);
		#endregion

		#region フィルタ関数

		/// <summary>
		/// pRoi is an unmanaged VsRect pointer, so these declarations need unsafe, and callers pass
		/// the address of a VsRect, for example a local fixed by taking &amp;rect.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern void VsiCopyImageData(IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi, bool parallelProc);
		[DllImport(VSImaginDLL.DllName)]
		public static extern void VsiPasteImageData(IntPtr pSrcImage, IntPtr pDstImage, Int32 x, Int32 y);
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern bool VsiFill(IntPtr pDstImage, VsRect* pRoi, Int32 gray, bool parallelProc);
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern bool VsiFillRGB(IntPtr pDstImage, VsRect* pRoi, ref VsiColor color);
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern bool VsiFillOnMask(IntPtr pDstImage, VsRect* pRoi, IntPtr pMaskImage, Int32 gray);
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern bool VsiFillRGBOnMask(IntPtr pDstImage, VsRect* pRoi, IntPtr pMaskImage, ref VsiColor color);
		/// <summary>
		/// The parameters go in by ref and the result comes back through the out struct, while the
		/// bool return reports the outcome of the call.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern bool VsiFloodFill3(IntPtr pSrcImage, VsRect* pRoi, VsiChannel channel, ref VsiFloodFill3Parameter pParameter, out VsiFloodFillResult pResult);
		[DllImport(VSImaginDLL.DllName)]
		unsafe public static extern void VsiChangeGray(IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi, VsiChannel channel, Int64 label, Int64 label2, bool parallelProc);
		#endregion

		#region ピクセルアクセス

		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiGetPixelData(IntPtr pImageData, Int32 x, Int32 y, ref Int32 val);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiSetPixelData(IntPtr pImageData, Int32 x, Int32 y, Int32 val);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiGetPixelDataRGB(IntPtr pImageData, Int32 x, Int32 y, ref VsiColor color);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiSetPixelDataRGB(IntPtr pImageData, Int32 x, Int32 y, ref VsiColor color);
		/// <summary>
		/// Unlike VsiGetPixelData, which takes val by ref and has no channel argument, this form
		/// selects a VsiChannel and returns the value through out.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiGetPixel(IntPtr pImageData, Int32 x, Int32 y, VsiChannel channel, out Int32 val);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiSetPixel(IntPtr pImageData, Int32 x, Int32 y, VsiChannel channel, Int32 val);
		/// <summary>
		/// The buffer is marshalled as an Int32 array and bufSize is passed separately, so bufSize
		/// should not exceed pBuffer.Length.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiGetLinePixel(IntPtr pImageData, Int32 x, Int32 y, VsiChannel channel, Int32 [] pBuffer, uint bufSize);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiGetPixelAddress(IntPtr pImageData, Int32 x, Int32 y);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiSetLinePixel(IntPtr pImageData, Int32 x, Int32 y, VsiChannel channel, Int32[] pBuffer, uint bufSize);

		#endregion

		#region ユーティリティ

		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiAllocDIBHeaderFromImageData(IntPtr pImageData);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiFreeDIBHeader(IntPtr lpBMI);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiGetDIBData(IntPtr pImageData);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiAllocDIBDataFromImageData(IntPtr pImageData, ref VsRange range, bool parallelProc);
		[DllImport(VSImaginDLL.DllName)]
		public static extern IntPtr VsiFreeDIBData(IntPtr pData);
		/// <summary>
		/// dwDestBytesPerLine is the row length of the destination buffer in bytes, given
		/// separately from the image's own Stride.
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		public static extern void VsiCopyDIBDataFromImageData(IntPtr pData, UInt32 dwDestBytesPerLine, IntPtr pImageData, ref VsRange range, bool parallelProc);
		[DllImport(VSImaginDLL.DllName)]
		public static extern bool VsiClipImage(IntPtr pSrcImage, IntPtr pDestImage, ref VsRect rect);
		[DllImport(VSImaginDLL.DllName)]
		public static extern void VsiDrawSegment(IntPtr pSrcImage, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 val);

		/// <summary>
		/// Rounds a bit count up to a multiple of 32 and returns it as bytes, giving a row length
		/// aligned to 4 bytes. A 100-pixel row at 24 bits is 2400 bits, and (2400 + 31) / 32 * 4 =
		/// 300 bytes. 24 bits alone give 4.
		/// </summary>
		public static int	WIDTHBYTES(int bits) { return ((bits + 31) / 32 * 4); }
		/// <summary>
		/// The same width in 16-bit units, so 2400 bits give 150.
		/// </summary>
		public static int	WIDTHWORDS(int bits) { return (WIDTHBYTES(bits) / 2); } 
		#endregion
	}
}
