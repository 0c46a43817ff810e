/*
 * Thinning morphology filter that pins a MorphFilterParameter struct and passes its address, with
 * the repeat counter by reference, to the native thinning routine.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
    /// <summary>
    /// Thinning フィルタ。
    /// </summary>
    public class ThinningFilter : MorphFilterBase
    {
        /// <summary>
        /// The parameter arrives as a raw pointer, so it must stay pinned for the call. rTime is by
        /// reference, so native code can write back to the caller's counter.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterThinning(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            MorphFilterParameter.VsiFilterMorphParameter* pParameter,
            ref int rTime,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThinningFilter()
        {
        }

        /// <summary>
        /// Thinningフィルタ処理(アンマネージド)
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="numberOfTimes">繰り返し回数</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect, MorphFilterParameter parameter, ref int numberOfTimes, bool parallelProc)
        {
            // fixed pins the parameter object for the call. numberOfTimes comes from the base
            // class by reference, so a value written by native code lands in the caller's
            // variable.
            fixed (MorphFilterParameter.VsiFilterMorphParameter* pParam = &parameter.parameter)
            {
                VsiFilterThinning(pSrc, pDest, pRect, pParam, ref numberOfTimes, parallelProc);            
            }
        }
	}
}
