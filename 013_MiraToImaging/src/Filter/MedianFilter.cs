/*
 * Median filter that hands the images, optional rectangle and the FilterParameters struct to the
 * native median routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Median フィルタ。
	/// </summary>
	public class MedianFilter : VsFilterBase
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterMedian(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref FilterParameters.VsiFilterParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MedianFilter()
        {
        }

        /// <summary>
        /// 中央値フィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null and wrong types both fail here with ArgumentException. The parameter's own
            // Validate is not called in this method.
            if (parameter == null || !(parameter is FilterParameters))
                throw new ArgumentException();

            FilterParameters fparam = (FilterParameters)parameter;
            // Passes the struct field by reference in place, so no local copy is made at this
            // level.
            VsiFilterMedian(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);
        }
	}
}
