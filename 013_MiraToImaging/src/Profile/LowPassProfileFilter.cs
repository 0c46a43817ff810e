/*
 * Mirrors the high-pass filter with the native low-pass entry point. After checking for equal
 * lengths and a SplineProfileFilterParameter, it passes src, dest and the spline struct by ref,
 * letting the native call fill dest. Any rejected argument throws VsiException first.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// ローパスフィルタ
    /// </summary>
    public class LowPassProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileLowPass")]
        static extern void VsiFilterProfileLowPass(ref Profile.VsiProfile src, ref Profile.VsiProfile dest, ref SplineProfileFilterParameter.VsiFilterProfileSplineParameter pParameter);

        public void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is SplineProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            SplineProfileFilterParameter p = (SplineProfileFilterParameter)parameter;
            VsiFilterProfileLowPass(ref src.profile, ref dest.profile, ref p.parameter);
        }
    }
}
