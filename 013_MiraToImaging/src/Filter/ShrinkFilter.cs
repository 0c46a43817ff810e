/*
 * Shrink morphology filter that pins a MorphFilterParameter struct and passes its address, with
 * the repeat counter by reference, to the native shrink routine.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Shrink フィルタ。
	/// </summary>
    public class ShrinkFilter : MorphFilterBase
    {
        /// <summary>
        /// The repeat counter is taken by reference as rTime, so the native routine can update the
        /// caller's count.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterShrink(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            MorphFilterParameter.VsiFilterMorphParameter* pParameter,
            ref int rTime,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShrinkFilter()
        {
        }

        /// <summary>
        /// Shrinkフィルタ処理(アンマネージド)
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="numberOfTimes">繰り返し回数</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect, MorphFilterParameter parameter, ref int numberOfTimes, bool parallelProc)
        {
            // fixed pins the parameter object so native code gets a stable address for its field.
            // numberOfTimes goes by reference, so any value native code writes is visible to the
            // caller.
            fixed (MorphFilterParameter.VsiFilterMorphParameter* pParam = &parameter.parameter)
            {
                VsiFilterShrink(pSrc, pDest, pRect, pParam, ref numberOfTimes, parallelProc);            
            }
        }
	}
}
