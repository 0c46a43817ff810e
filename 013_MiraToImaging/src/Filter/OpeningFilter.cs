/*
 * Opening filter that pins a MorphFilterParameter2 struct and passes its address, together with
 * the caller's repeat counter, to the native opening routine.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// オープニングフィルタ。
	/// </summary>    
    public class OpeningFilter : MorphFilterBase2
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterOpening(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            MorphFilterParameter2.VsiFilterMorphParameter2* pParameter,
            ref int rTime,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeningFilter()
        {
        }

        /// <summary>
        /// The parameter arrives already typed as MorphFilterParameter2, so no type test is made
        /// here.
        /// </summary>
        protected override unsafe void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect, MorphFilterParameter2 parameter, ref int numberOfTimes, bool parallelProc)
        {
            // Pinning holds the field address steady during the call. numberOfTimes goes by
            // reference, so native code can write back to the caller's variable.
            fixed (MorphFilterParameter2.VsiFilterMorphParameter2* pParam = &parameter.parameter)
            {
                VsiFilterOpening(pSrc, pDest, pRect, pParam, ref numberOfTimes, parallelProc);
            }
        }
	}
}
