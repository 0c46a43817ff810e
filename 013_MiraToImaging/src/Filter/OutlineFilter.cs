/*
 * Outline filter that hands the images, optional rectangle and the OutlineFilterParameter struct
 * to the native outline routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// アウトラインフィルタ。
	/// </summary>    
    public class OutlineFilter : VsFilterBase
    {
        /// <summary>
        /// The parameter struct goes by reference, so the field in the caller's object is what
        /// native code sees.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterOutline(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref OutlineFilterParameter.VsiFilterOutlineParameter pParameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OutlineFilter()
        {
        }

        /// <summary>
        /// アウトラインフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null or a wrong type throws ArgumentException before native code runs. The
            // parameter's Validate is not called here.
            if (parameter == null || !(parameter is OutlineFilterParameter))
                throw new ArgumentException();

            OutlineFilterParameter fparam = (OutlineFilterParameter)parameter;
            // Passes the embedded struct field in place, with no local copy made first.
            VsiFilterOutline(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);
        }
	}
}
