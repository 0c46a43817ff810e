/*
 * Runs the native range-based inclination filter from src into dest with the Begin, End and
 * BaseProfileIndex struct of an InclinationRangeProfileFilterParameter. Lengths must match and the
 * parameter must be of that type, else VsiException is thrown. The native call's Boolean result
 * decides between throwing VsiExceptionFilter and copying its Min and Max into dest.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// 範囲の平均を結んだ直線を基準にした傾きプロファイルフィルタ
    /// </summary>
    public class InclinationRangeProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileInclinationRange")]
        static extern unsafe Boolean VsiFilterProfileInclinationRange(
            IntPtr src, IntPtr dest, Int32 length, ref InclinationRangeProfileFilterParameter.VsiFilterProfileInclinationRangeParameter parameter, VsiFilterProfileResult* pResult);

        public InclinationRangeProfileFilter() { }

        public unsafe void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is InclinationRangeProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            InclinationRangeProfileFilterParameter pa = (InclinationRangeProfileFilterParameter)parameter;

            // Living on the stack, r can be addressed without fixed; its Min and Max are read back
            // only when the call returns true.
            VsiFilterProfileResult r = new VsiFilterProfileResult();
            VsiFilterProfileResult* rp = &r;
            Boolean res = VsiFilterProfileInclinationRange(src.profile.Data, dest.profile.Data, dest.Length, ref pa.parameter, rp);

            if (!res) { throw new VsiException(VsiException.Errors.VsiExceptionFilter); }
            dest.profile.Min = rp->Min;
            dest.profile.Max = rp->Max;
       }
    }
}
