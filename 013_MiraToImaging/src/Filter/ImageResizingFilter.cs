/*
 * Resizes an image to the width and height set in ImageResizingParameters through one native call.
 * The parameter is checked for null, type and Validate, and the source and destination must share
 * a pixel format. The native call receives only the two image pointers, the parameter struct and
 * the parallel flag. The overload without a flag runs with parallel processing on.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 画像を拡大縮小するフィルタクラスです。
	/// </summary>
	public class ImageResizingFilter : IVsFilter
	{
		#region DllImport

		/// <summary>画像を指定したパラメータで拡大縮小します。</summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiResizing(
		IntPtr pSrcImage,
		IntPtr pDstImage,
		ref ImageResizingParameters.VsiResizingParameter parameter,
		bool parallelProc
		);

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ImageResizingFilter()
		{
		}

		#region IVsFilterのメンバ

		/// <summary>
		/// srcの画像を拡大縮小してdestに出力する。
		/// </summary>
		/// <param name="src">入力画像。</param>
		/// <param name="dest">出力画像。</param>
		/// <param name="roi">処理対象範囲。</param>
		/// <param name="parameter">拡大縮小用の拡幅・高さ等のパラメータ</param>
		public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
		{
			// Parallel processing defaults to on.
			Do(src, dest, roi, parameter, true);
		}

		/// <summary>
		/// srcの画像を拡大縮小してdestに出力する。
		/// </summary>
		/// <param name="src">入力画像。</param>
		/// <param name="dest">出力画像。</param>
		/// <param name="roi">処理対象範囲。</param>
		/// <param name="parameter">拡大縮小用の拡幅・高さ等のパラメータ</param>
		/// <param name="parallelProc">内部での並列処理の有無を指定します。</param>
		public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{
			// A null parameter gives ArgumentNullException and a wrong type gives
			// ArgumentException; both fire before Validate runs.
			if (parameter == null)
				throw new ArgumentNullException();

			if (!(parameter is ImageResizingParameters))
				throw new ArgumentException();

			// Validate fails until Width and Height are both set above 0.
			if (!parameter.Validate(src))
				throw new VsiException(VsiException.Errors.InValidParameter);

			// src,destのピクセルフォーマットが異なる場合は例外
			if (src.PixelFormat != dest.PixelFormat)
				throw new ArgumentException();

			// ポインタ変換
			IntPtr pSrc = IntPtr.Zero;
			IntPtr pDest = IntPtr.Zero;
			// Turns both images into native data pointers for the call.
			FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

			VsRect* pRect = null;
			if (roi != null)
			{
				VsRect dstrect = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				pRect = &dstrect;
			}

			// The field is passed by ref straight from the parameter object; the native bool
			// result is not checked here.
			VsiResizing(pSrc, pDest, ref ((ImageResizingParameters)parameter).parameter, parallelProc);
		}

		#endregion
	}
}
