/*
 * Runs the native grayscale transformation from a source image into a destination image through
 * the VsFilterBase hooks, after checking that both have the same pixel format. The parameter
 * object's struct is pinned and passed by address for the length of the native call.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 濃度変換フィルタ。
	/// </summary>
    public class GrayscaleTransformationFilter : VsFilterBase
    {
        /// <summary>
        /// The parameter goes as a raw pointer, so the caller must keep the struct pinned while the
        /// call runs.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterGrayscaleTransformation(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            FilterGrayscaleTransformationParameters.VsiFilterGrayscaleTransformationParameter* pParameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GrayscaleTransformationFilter()
        {
        }

        /// <summary>
        /// 濃度変換フィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // A null parameter also fails this type test, so null and a wrong type both end in
            // ArgumentException.
            if (!(parameter is FilterGrayscaleTransformationParameters))
                throw new ArgumentException();

            FilterGrayscaleTransformationParameters filterParam = (FilterGrayscaleTransformationParameters)parameter;
            // fixed pins the parameter object so the garbage collector cannot move the field while
            // native code reads it.
            fixed (FilterGrayscaleTransformationParameters.VsiFilterGrayscaleTransformationParameter* pParam = &filterParam.parameter)
            {
                VsiFilterGrayscaleTransformation(pSrc, pDest, pRect, pParam, parallelProc);
            }
        }

        /// <summary>
        /// 相違点：GrayでもBGRでも可能。
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        protected override void CheckFormat(IntPtr pSrc, IntPtr pDest)
        {
            VSImaginDLL.VsiImageData sData = ImageDataUtil.PtrToStruct(pSrc);
            VSImaginDLL.VsiImageData dData = ImageDataUtil.PtrToStruct(pDest);

            // Only the formats are compared; sizes are not checked in this override.
            if (sData.PixelFormat != dData.PixelFormat)
            {
                throw new ArgumentException();
            }
        }
	}
}
