/*
 * Applies a simple moving average to a profile. It checks the arguments and then hands the source
 * and destination data pointers to a native filter, which also reports the minimum and maximum
 * that are stored on the destination profile. The checks run in a fixed order: equal lengths, a
 * non-null parameter, the right parameter type, and a section no longer than the source. Each
 * failure raises VsiException with an error code.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class SimpleMovingAverageProfileFilter : IProfileFilter
    {
        public unsafe void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length)
            {
                throw new VsiException(VsiException.Errors.VSAPI_INVALID_PARAM);
            }

            if (parameter == null)
            {
                throw new VsiException(VsiException.Errors.VSAPI_NULLREFERENCE);
            }

            if (parameter is SimpleMovingAverageProfileFilterParameter == false)
            {
                throw new VsiException(VsiException.Errors.VSAPI_INVALID_PARAM);
            }

            SimpleMovingAverageProfileFilterParameter param = (SimpleMovingAverageProfileFilterParameter)parameter;

            // The uint section and the int length are both widened to long for this comparison;
            // for a 100-point profile a section of 100 passes and 101 is rejected.
            if (param.Section > src.Length)
            {
                throw new VsiException(VsiException.Errors.VSAPI_INVALID_PARAM);
            }

            VsiFilterProfileResult result = new VsiFilterProfileResult();

            VsiFilterProfileResult* r = &result;

            // dest.Length is the point count and equals src.Length after the first check. The
            // parameter struct goes by reference and the native result goes into the stack local
            // through r.
            VsiFilterProfileSimpleMovingAverage(src.profile.Data, dest.profile.Data, dest.Length, ref param.parameter, r);

            dest.profile.Min = r->Min;
            dest.profile.Max = r->Max;
        }

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe void VsiFilterProfileSimpleMovingAverage(IntPtr src, IntPtr dest, int length, ref SimpleMovingAverageProfileFilterParameter.VsiFilterProfileSimpleMovingAverageParameter parameter, VsiFilterProfileResult* pResult);
    }
}
