/*
 * Applies a high-pass filter from src into dest by passing both profiles' whole native structs and
 * a SplineProfileFilterParameter's struct to the native library. Only equal lengths and a
 * SplineProfileFilterParameter instance get through; any other input throws VsiException before
 * the native call.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// ハイパスフィルタ
    /// </summary>
    public class HighPassProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileHighPass")]
        static extern void VsiFilterProfileHighPass(ref Profile.VsiProfile src, ref Profile.VsiProfile dest, ref SplineProfileFilterParameter.VsiFilterProfileSplineParameter pParameter);

        public void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is SplineProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile);}

            SplineProfileFilterParameter p = (SplineProfileFilterParameter)parameter;
            // The structs go by ref, so the native call can write into dest.profile directly;
            // unlike the inclination filters, nothing is copied back afterwards in managed code.
            VsiFilterProfileHighPass(ref src.profile, ref dest.profile, ref p.parameter);
        }
    }
}
