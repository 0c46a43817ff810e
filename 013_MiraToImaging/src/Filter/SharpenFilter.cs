/*
 * Sharpen filter that hands the images, optional rectangle and the SharpenFilterParameter struct
 * to the native sharpen routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Sharpen フィルタ。
	/// </summary>    
    public class SharpenFilter : VsFilterBase
    {
        /// <summary>
        /// Takes the sharpen parameter struct by reference from the caller's object.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterSharpen(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref SharpenFilterParameter.VsiFilterSharpenParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SharpenFilter()
        {
        }

        /// <summary>
        /// Sharpenフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null or any type other than SharpenFilterParameter throws ArgumentException before
            // native code runs. Validate is not called here.
            if (parameter == null || !(parameter is SharpenFilterParameter))
                throw new ArgumentException();

            SharpenFilterParameter fparam = (SharpenFilterParameter)parameter;
            // The stored struct field is passed directly, so the current property values are what
            // native code reads.
            VsiFilterSharpen(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);
        }
	}
}
