/*
 * Applies a binary operation such as Add to an image through one native call, then copies the
 * source back outside the ROI. A null ROI is replaced by a temporary rectangle that covers the
 * whole image and is disposed afterwards. The parameter must be a BinaryOperationFilterParameter,
 * and the ROI's outer rectangle must lie within the image's right and bottom edges. The overload
 * without a flag runs with parallel processing on.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.Imaging;
using MiraTo.D2Figure;
using MiraTo.Win32;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 画像に対して指定した演算を行います。 
	/// </summary>
	/// <seealso cref="FilterUtil.GetImageDatas"/>

	public class BinaryOperationFilter : IVsFilter
	{
		#region DllImport

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiFilterBinaryOperation(
			IntPtr pSrcImage,
			IntPtr pDstImage,
			VsRect *pRoi,
			ref BinaryOperationFilterParameter.VsiFilterBinaryOperationParameter pParameter,
			bool bMaskImage,
			bool parallelProc
		);

		#endregion

		#region IVsFilterのメンバ

		public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
		{
			// Parallel processing defaults to on.
			Do(src, dest, roi, parameter, true);
		}

		public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{
			// Validate only runs on a non-null parameter; a null parameter fails the type check
			// further down instead.
			if (parameter != null && !parameter.Validate(src))
				throw new VsiException(VsiException.Errors.InValidParameter);

			// Tells the native routine whether the source is a MaskImage.
			bool bMaskImage = src is MaskImage;

			IntPtr pSrc = IntPtr.Zero;
			IntPtr pDest = IntPtr.Zero;
			FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);	// VsiImage→Void*

			// roiはnullが来るかもしれないので、必要に応じてデフォルトのをつくる
			RectangleRoi defaultRoi = null;

			// The try/finally makes sure the temporary whole-image ROI is disposed even if a check
			// or the native call throws.
			try
			{
				if (roi == null)
				{
					// Width-1 and Height-1 are the coordinates of the last pixel, so for a 640x480
					// image the rectangle spans 0..639 by 0..479.
					defaultRoi = new RectangleRoi(new MiraTo.D2Figure.D2Rectangle(0, 0, src.Width - 1, src.Height - 1));
					roi = defaultRoi;
				}

				VsRect *pRect = null;
				// This local lives in this frame, so its address stays valid for the native call
				// below.
				VsRect NewRect1 = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				pRect = &NewRect1;

				// 型チェック
				BinaryOperationFilterParameter NewP1 = parameter as BinaryOperationFilterParameter;
				// A parameter of another type gives a null from the as cast and is rejected here.
				if (NewP1 == null)
					throw new ArgumentException();

				//　roiサイズのチェック
				if (!ValidateRoi(src, NewRect1))
					throw new ArgumentException();

				// フィルター本体呼び出し
				VsiFilterBinaryOperation(pSrc, pDest, pRect, ref NewP1.parameter, bMaskImage, parallelProc);

				//  ROIの外側を元画像にする
				FilterUtil.ReflectInRoi(pSrc, pDest, roi);
			}
			finally
			{
				// Only the ROI created here is disposed; a ROI passed in by the caller belongs to
				// the caller.
				if(defaultRoi!=null){
					defaultRoi.Dispose();
				}
			}
		}

		// Roiサイズのチェック
		private static bool ValidateRoi(IVsiImage imageData, VsRect rect)
		{
			// The rectangle fits when X+Width stays within the width and Y+Height within the
			// height. For a 640x480 image, X=600 with Width=50 gives a right edge of 650, which
			// exceeds 640 and fails.
			int imageWidth = imageData.Width;
			int imageHeight = imageData.Height;
			int dstRight = rect.X + rect.Width;
			int dstBottom = rect.Y + rect.Height;
			if ((imageWidth < dstRight) || (imageHeight < dstBottom))
			{
				return false;
			}
			return true;
		}

		#endregion

	}
}
