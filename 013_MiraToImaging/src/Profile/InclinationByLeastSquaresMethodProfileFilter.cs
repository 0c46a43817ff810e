/*
 * Runs the native least-squares inclination filter from src into dest, passing the two raw data
 * pointers, one length and the base-profile struct of an
 * InclinationByLeastSquaresMethodProfileFilterParameter. After the argument checks, a result
 * struct on the stack receives Min and Max, and on success these are stored in dest. A false
 * return throws VsiExceptionFilter and leaves dest's Min and Max as they were.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// 最小二乗近似直線を基準にした傾きプロファイルフィルタ
    /// </summary>
    public class InclinationByLeastSquaresMethodProfileFilter : IProfileFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFilterProfileInclinationByLeastSquaresMethod")]
        static extern unsafe Boolean VsiFilterProfileInclinationByLeastSquaresMethod(
            IntPtr src, IntPtr dest, Int32 length, ref InclinationByLeastSquaresMethodProfileFilterParameter.VsiFilterProfileInclinationByLeastSquaresMethodParameter parameter, VsiFilterProfileResult* pResult);

        public unsafe void Do(Profile src, Profile dest, IProfileFilterParameter parameter)
        {
            if (src.Length != dest.Length) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }
            if (parameter == null) { throw new VsiException(VsiException.Errors.NotSpecifyParameter); }
            if (!(parameter is InclinationByLeastSquaresMethodProfileFilterParameter)) { throw new VsiException(VsiException.Errors.NotEqualSpecifyProfile); }

            InclinationByLeastSquaresMethodProfileFilterParameter pa = (InclinationByLeastSquaresMethodProfileFilterParameter)parameter;
            // r is a local, so taking its address needs no fixed block; the pointer is only used
            // for this one call.
            VsiFilterProfileResult r = new VsiFilterProfileResult();
            VsiFilterProfileResult* rp = &r;
            // dest.Length serves as the count for both buffers, which the earlier length check
            // makes equal to src.Length.
            Boolean res = VsiFilterProfileInclinationByLeastSquaresMethod(src.profile.Data, dest.profile.Data, dest.Length, ref pa.parameter, rp);

            if (!res) { throw new VsiException(VsiException.Errors.VsiExceptionFilter); }
            dest.profile.Min = rp->Min;
            dest.profile.Max = rp->Max;
        }
    }
}
