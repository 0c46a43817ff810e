/*
 * Runs the native two-point inclination filter from src into dest, using the raw data pointers,
 * dest's length and the Point1, Point2 and BaseProfileIndex struct from an
 * InclinationProfileFilterParameter. Argument checks throw VsiException before any native work. A
 * false return throws VsiExceptionFilter; otherwise the Min and Max reported by the call replace
 * dest's.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// 始点と終点を結んだ直線を基準にした傾きプロファイルフィルタ
    /// </summary>
    public class InclinationProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileInclination")]
        static extern unsafe Boolean VsiFilterProfileInclination(
            IntPtr src, IntPtr dest, Int32 length, ref InclinationProfileFilterParameter.VsiFilterProfileInclinationParameter parameter, VsiFilterProfileResult* pResult);

        public InclinationProfileFilter() { }
        public unsafe void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is InclinationProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            InclinationProfileFilterParameter pa = (InclinationProfileFilterParameter)parameter;
            VsiFilterProfileResult r = new VsiFilterProfileResult();
            VsiFilterProfileResult* rp = &r;
            Boolean res = VsiFilterProfileInclination(src.profile.Data, dest.profile.Data, dest.Length, ref pa.parameter, rp);

            // Min and Max are copied only after a true return, so after a failure dest keeps its
            // earlier Min and Max values.
            if (!res) { throw new VsiException(VsiException.Errors.VsiExceptionFilter); }
            dest.profile.Min = rp->Min;
            dest.profile.Max = rp->Max;
       }
    }
}
