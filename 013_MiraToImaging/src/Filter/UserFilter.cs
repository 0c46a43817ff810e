/*
 * User-defined filter built on VsFilterBase. DoFilter requires FilterUserParameters and passes its
 * internal struct by ref, with the optional ROI rectangle, to the native VsiFilterUser.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class UserFilter : VsFilterBase
    {
        #region 外部参照

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe void VsiFilterUser(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref FilterUserParameters.VsiFilterUserParameter pParameter,
            bool parallelProc);

        #endregion 外部参照

        protected override unsafe void DoFilter(
            IntPtr pSrc,
            IntPtr pDest,
            VsRect* pRect,
            IVsFilterParameters parameter,
            bool parallelProc)
        {
            // Null and any other parameter type throw ArgumentException before the native call.
            if (parameter == null || !(parameter is FilterUserParameters))
            {
                throw new ArgumentException();
            }

            FilterUserParameters param = (FilterUserParameters)parameter;
            // The native function returns nothing, so no result is checked.
            VsiFilterUser(pSrc, pDest, pRect, ref param.parameter, parallelProc);
        }
    }
}
