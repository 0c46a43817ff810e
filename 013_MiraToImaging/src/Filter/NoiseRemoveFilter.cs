/*
 * Noise removal filter built on VsFilterBase. It takes its two doubles from FilterSplineParameter
 * and calls the native VsiFilterNoiseRemove with the optional ROI rectangle.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class NoiseRemoveFilter : VsFilterBase
    {
        #region 外部参照

        /// <summary>
        /// DoFilter passes null for the error pointer, so only the bool result is examined.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiFilterNoiseRemove(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref FilterSplineParameter.VsiFilterSplineParameter pParameter,
            bool parallelProc,
            VsError* pError);

        #endregion 外部参照

        protected override unsafe void DoFilter(
            IntPtr pSrc,
            IntPtr pDest,
            VsRect* pRect,
            IVsFilterParameters parameter,
            bool parallelProc)
        {
            // Rejects null and any other type. When a parameter is present, the base has already
            // run FilterSplineParameter.Validate, so Size and Calibration are both positive here.
            if (parameter == null || !(parameter is FilterSplineParameter))
            {
                throw new ArgumentException();
            }

            FilterSplineParameter param = (FilterSplineParameter)parameter;
            bool result = VsiFilterNoiseRemove(pSrc, pDest, pRect, ref param.parameter, parallelProc, null);
            // A false native result becomes a DllFunctionException with no further detail.
            if (!result)
            {
                throw new VsiException(VsiException.Errors.DllFunctionException);
            }
        }
    }
}
