/*
 * Roberts edge filter that passes only the images, the optional rectangle and the parallel flag to
 * the native routine.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Roberts フィルタ。
	/// </summary>    
    public class RobertsFilter : VsFilterBase
    {
        /// <summary>
        /// No parameter struct is declared, so nothing from the caller's parameter reaches native
        /// code.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterRoberts(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RobertsFilter()
        {
        }

        /// <summary>
        /// Robertsフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // parameter is ignored entirely, so any value is accepted, including null.
            VsiFilterRoberts(pSrc, pDest, pRect, parallelProc);
        }
	}
}
