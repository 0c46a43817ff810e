/*
 * Histogram smoothing filter built on VsFilterBase. The base runs validation, size and format
 * checks and the ROI restore. DoFilter only forwards the pointers and the optional rectangle to
 * the native function, and this filter takes no parameter object.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class HistogramSmoothFilter : VsFilterBase
    {
        #region 外部参照

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe void VsiFilterHistogramSmooth(
            IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi,
            bool parallelProc);

        #endregion 外部参照

        protected override unsafe void DoFilter(
            IntPtr pSrc,
            IntPtr pDest,
            VsRect* pRect,
            IVsFilterParameters parameter,
            bool parallelProc)
        {
            VsiFilterHistogramSmooth(pSrc, pDest, pRect, parallelProc);
        }
    }
}
