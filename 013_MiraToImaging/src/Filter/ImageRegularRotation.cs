/*
 * Rotates an image by a fixed right angle through native code, and can also ask native code for
 * the output size before rotating. Both paths check the parameter the same way: null gives
 * ArgumentNullException, any other type gives ArithmeticException, and a failed Validate gives
 * VsiException. A null ROI is passed on as a null pointer; otherwise the ROI's outer rectangle
 * goes through. The parameter struct is copied out through the Parameters property before it is
 * passed by ref, so native code cannot change the caller's parameter object. Calling CalcImageSize
 * first lets the caller size the destination correctly.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 画像を指定した角度で回転させるフィルタクラスで、
	/// 回転するのは90,180,270度の3種類のみです。
	/// </summary>
	public class ImageRegularRotation : IVsFilter
	{
		#region DllImport

		/// <summary>
		/// 画像を矩形回転させる。
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiImageRegularRotation(
			IntPtr pSrcImage,
			IntPtr pDstImage,
			VsRect* pRoi,
			ref ImageRegularRotationParameter.VsiImageRegularRotationParameter pParameter,
			bool parallelProc
		);

		/// <summary>
		///  回転後の矩形を計算する
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiCalcRegularRotationImageSize(
			IntPtr pSrcImage,
			VsRect* pRoi,
			ref ImageRegularRotationParameter.VsiImageRegularRotationParameter pParameter,
			out int width,
			out int height
		);

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ImageRegularRotation()
		{
		}

		#region IVsFilterのメンバ

		/// <summary>
		/// 指定したROIがあればそれを、無ければ全面を回転します。
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="dest">出力画像</param>
		/// <param name="roi">処理対象範囲。指定したROIを包含する矩形を作り、それをROIとして処理されます。</param>
		/// <param name="parameter">ImageRegularRotationFilter用のパラメータ</param>
		public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
		{
			// Parallel processing defaults to on.
			Do(src, dest, roi, parameter, true);
		}

		/// <summary>
		/// 指定したROIがあればそれを、無ければ全面を回転します。
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="dest">出力画像</param>
		/// <param name="roi">処理対象範囲。指定したROIを包含する矩形を作り、それをROIとして処理されます。</param>
		/// <param name="parameter">ImageRegularRotationFilter用のパラメータ</param>
		/// <param name="parallelProc">内部での並列処理の有無を指定します。</param>
		public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{

			// The checks run in this order: null, then type, then Validate.
			if (parameter == null)
				throw new ArgumentNullException();

			if (!(parameter is ImageRegularRotationParameter))
				throw new ArithmeticException();

			// Validate currently accepts any ImageRegularRotationParameter, so this check only
			// fails if that method changes.
			if (!parameter.Validate(src))
				throw new VsiException(VsiException.Errors.InValidParameter);

			// ポインタ変換
			IntPtr pSrc = IntPtr.Zero;
			IntPtr pDest = IntPtr.Zero;
			// Resolves both images to native data pointers before the ROI is handled.
			FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

			// A null pointer means no ROI, so the whole image is rotated.
			VsRect* pRect = null;
			VsRect r;
			if (roi != null)
			{
				r = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				// r is a local of this method, so its address stays valid through the native call
				// below.
				pRect = &r;
			}

			// Parameters returns a copy of the struct, so passing p by ref leaves the parameter
			// object unchanged.
			ImageRegularRotationParameter.VsiImageRegularRotationParameter p = ((ImageRegularRotationParameter)parameter).Parameters;
			// The native call returns nothing, so no failure is reported here.
			VsiImageRegularRotation(pSrc, pDest, pRect, ref p, parallelProc);
		}
		#endregion

		#region ImageRegularRotation 拡張メンバ

		/// <summary>
		/// 指定したROIと角度から出力画像のサイズを決定する。
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="roi">処理対象範囲</param>
		/// <param name="parameter">ImageRegularRotationFilter用の角度を含むパラメータ</param>
		/// <returns>処理結果の画像サイズ</returns>
		public unsafe Size CalcImageSize(IVsiImage src, IRoi roi, IVsFilterParameters parameter)
		{
			// Uses the same checks and exceptions as Do, so a parameter that Do would reject is
			// rejected here too.
			if (parameter == null)
				throw new ArgumentNullException();

			if (!(parameter is ImageRegularRotationParameter))
				throw new ArithmeticException();

			if (!parameter.Validate(src))
				throw new VsiException(VsiException.Errors.InValidParameter);

			// Only the source pointer is needed, since no output image exists yet.
			IntPtr pSrc = ImageDataUtil.GetVsiImageData(src);

			VsRect* pRect = null;
			VsRect r;
			// As in Do, a null ROI sends a null pointer and the whole image is measured.
			if (roi != null)
			{
				r = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				pRect = &r;
			}

			// Both start at 0, so a native routine that writes nothing gives a 0x0 size.
			int width = 0;
			int height = 0;
			ImageRegularRotationParameter.VsiImageRegularRotationParameter p = ((ImageRegularRotationParameter)parameter).Parameters;
			// Native code writes the output width and height for the given ROI and angle, for
			// example the two sides swapped for a 90 degree turn.
			VsiCalcRegularRotationImageSize(pSrc, pRect, ref p, out width, out height);

			// Returned as a System.Drawing.Size.
			return new Size(width, height);
		}

		#endregion
	}
}
