/*
 * Runs the native median filter from src into dest with a MedianProfileFilterParameter's Section
 * and IsEdge, then copies the Min and Max the call reports into dest. Beyond the usual length and
 * type checks it also rejects a Section larger than the profile. The native call returns nothing,
 * so no failure branch follows it.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// メディアンフィルタ
    /// </summary>
    public class MedianProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileMedian")]
        static extern unsafe void VsiFilterProfileMedian(
            IntPtr src, IntPtr dest, Int32 length, ref MedianProfileFilterParameter.VsiFilterProfileMedianParameter parameter, VsiFilterProfileResult* pResult);

        public unsafe void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is MedianProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            MedianProfileFilterParameter pa = (MedianProfileFilterParameter)parameter;
            // int and UInt32 are compared as long here; for example, Length 100 with Section 101
            // throws, while Section 100 passes.
            if (src.Length < pa.Section) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            VsiFilterProfileResult r = new VsiFilterProfileResult();
            VsiFilterProfileResult* rp = &r;
            VsiFilterProfileMedian(src.profile.Data, dest.profile.Data, dest.Length, ref pa.parameter, rp);

            dest.profile.Min = rp->Min;
            dest.profile.Max = rp->Max;
        }
    }
}
