/*
 * Applies a lookup-table transformation to the image's brightness values through native code. It
 * has two paths. The Do override validates, checks that the images match in size and format,
 * passes a mask image and outer rectangle for a non-null ROI, then copies the source back outside
 * the ROI. DoFilter is the VsFilterBase hook and calls the same routine without a mask image. In
 * both paths, a null parameter or one of the wrong type gives ArgumentException.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 輝度値ヒストグラムの変更を行います。
	/// </summary>
	public class LookUpTableTransformationFilter : VsFilterBase
	{
		#region DllImport

		/// <summary>
		/// 輝度値ヒストグラムの変更を行います。
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiFilterLookUpTableTransformation(
			IntPtr pSrcImage,
			IntPtr pDstImage,
			VsRect* pRoi,
			IntPtr pRoiImage,
			ref LookUpTableTransformationParameters.VsiFilterLookUpTableTransformationParameter parameter,
			bool parallelProc
		);

		#endregion

		#region VsFilterBaseのオーバーレイド

		/// <summary>
		/// IntPtr.Zero for the mask means this path restricts the work to the rectangle only.
		/// </summary>
		unsafe protected override void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
		{
			if (parameter == null || !(parameter is LookUpTableTransformationParameters))
				throw new ArgumentException();

			LookUpTableTransformationParameters p = (LookUpTableTransformationParameters)parameter;
			VsiFilterLookUpTableTransformation(pSrc, pDest, pRect, IntPtr.Zero, ref p.parameter, parallelProc);
		}

		/// <summary>
		/// Doを上書く
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dest"></param>
		/// <param name="roi"></param>
		/// <param name="parameter"></param>
		/// <param name="parallelProc"></param>
		unsafe public override void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{
			// Validate only runs on a non-null parameter; a null parameter is rejected by the type
			// check further down.
			if (parameter != null && !parameter.Validate(src))
				throw new VsiException(VsiException.Errors.InValidParameter);

			IntPtr pSrc = IntPtr.Zero;
			IntPtr pDest = IntPtr.Zero;
			// Resolves both images to native pointers, which the checks below then compare.
			FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);	// VsiImage→Void*

			// Images of different sizes throw here, before any native work.
			FilterUtil.CheckSameSizeImage(pSrc, pDest);	// src,destのサイズの違いをチェック、異なる場合は例外発生
			// CheckFormat is inherited and compares the two images' formats.
			CheckFormat(pSrc, pDest);

			IntPtr pRoiImage = IntPtr.Zero;
			VsRect* pRect = null;
			if (roi != null)
			{
				// The mask lets native code skip pixels inside the outer rectangle but outside the
				// ROI shape.
				pRoiImage = roi.GetMask(src.Width, src.Height).ImageDataPointer;
				VsRect r = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				pRect = &r;
			}

			//型チェック
			if (parameter == null || !(parameter is LookUpTableTransformationParameters))
				throw new ArgumentException();

			LookUpTableTransformationParameters p = (LookUpTableTransformationParameters)parameter;
			// The native call runs with its parallel flag set to false.
			VsiFilterLookUpTableTransformation(pSrc, pDest, pRect, pRoiImage, ref p.parameter, false);
			//  ROIの外側を元画像にする
			FilterUtil.ReflectInRoi(pSrc, pDest, roi);
		}
		#endregion
	}
}
