/*
 * Min filter that hands the images, optional rectangle and the FilterParameters struct to the
 * native minimum routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Min フィルタ。
	/// </summary>
	public class MinFilter : VsFilterBase
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterMin(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref FilterParameters.VsiFilterParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MinFilter()
        {
        }

        /// <summary>
        /// 最小フィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Any parameter that is null or not a FilterParameters throws ArgumentException before
            // native code runs.
            if (parameter == null || !(parameter is FilterParameters))
                throw new ArgumentException();

            FilterParameters fparam = (FilterParameters)parameter;
            // The struct field is passed by reference where it lives, with no intermediate copy
            // made here.
            VsiFilterMin(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);            
        }
	}
}
