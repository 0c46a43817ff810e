/*
 * Filter built on VsFilterBase that requires a FilterMatrixParameter. DoFilter passes that
 * parameter's internal struct by ref, together with the optional ROI rectangle, to the native
 * VsiFilterMatrixFilter.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class MatrixFilter : VsFilterBase
    {
        #region 外部参照

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe void VsiFilterMatrixFilter(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref FilterMatrixParameter.VsiFilterMatrixParameter pParameter,
            bool parallelProc);

        #endregion 外部参照

        protected override unsafe void DoFilter(
            IntPtr pSrc,
            IntPtr pDest,
            VsRect* pRect,
            IVsFilterParameters parameter,
            bool parallelProc)
        {
            // Null is rejected here even though the base skips validation when the parameter is
            // null. Any other parameter type also throws ArgumentException.
            if (parameter == null || !(parameter is FilterMatrixParameter))
            {
                throw new ArgumentException();
            }

            FilterMatrixParameter param = (FilterMatrixParameter)parameter;
            // The native function returns nothing, so no result is checked after the call.
            VsiFilterMatrixFilter(pSrc, pDest, pRect, ref param.parameter, parallelProc);
        }
    }
}
