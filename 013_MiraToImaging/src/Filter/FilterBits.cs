/*
 * Converts an image between bit depths within one pixel family by calling the native
 * VsiTransformBits. The families are gray, packed 32/64-bit BGR and plain three-channel BGR. Do
 * resolves both images to native pointers through FilterUtil.GetImageDatas, rejects unequal sizes,
 * and rejects any pairing that leaves the source's family. It then hands the marshalled struct
 * held by FilterBitsParameters to the DLL. The four-argument and three-argument overloads funnel
 * into the five-argument one with parallel processing on.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterBits : IVsFilter
    {
        #region 外部参照

        /// <summary>
        /// Native entry point, whose false return Do turns into a DllFunctionException. The
        /// parameter struct is passed by ref, so the native side receives a pointer to it.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiTransformBits(
            IntPtr pSrcImage,			// 変換元画像へのポインタ
            IntPtr pDstImage,			// 変換先画像へのポインタ
            ref FilterBitsParameters.VsiTransformBitsParameter pParameter,	// 変換パラメータ
            bool parallelProc);			// 並列駆動設定

        #endregion 外部参照

        /// <summary>
        /// Default overload that always requests parallel processing.
        /// </summary>
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            this.Do(src, dest, roi, parameter, true);
        }

        /// <summary>
        /// Steps run in a fixed order: parameter type, native data present, equal size, format
        /// pairing, then the native call. Nothing reaches the DLL unless every earlier check
        /// passed.
        /// </summary>
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
        {
            // A null parameter and any other IVsFilterParameters type are rejected before any
            // native pointer is looked up.
            if (parameter == null || !(parameter is FilterBitsParameters))
            {
                throw new ArgumentException();
            }


            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDest = IntPtr.Zero;
            // Throws NotSupportedException if either image has no native data, so pSrc and pDest
            // are non-zero from here on.
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

            //　画像の大きさが異なった場合、例外を発生
            if (!VSImaginDLL.VsiIsSameSize(pSrc, pDest))
            {
                // A size mismatch is reported as a VsiException with PerformanceShortage, and the
                // message carries all four dimensions.
                string message = string.Format("src width = {0}, src height = {1}, " +
                    "dest width = {2}, dest height = {3}",
                    src.Width, src.Height, dest.Width, dest.Height);
                throw new VsiException(VsiException.Errors.PerformanceShortage, message);
            }

            //　変換の形式判定
            bool flag = false;
            // flag ends true when the destination is not one of the other three depths in the
            // source's family. Example: Gray8 to Gray12 gives false and proceeds. Gray8 to Gray8,
            // or Gray8 to Bgr_3x8, gives true and is rejected below, so a same-depth copy is not
            // accepted either.
            switch (src.PixelFormat)
            {
                case VsiPixelFormat.Gray8:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Gray10 ||
                        dest.PixelFormat == VsiPixelFormat.Gray12 ||
                        dest.PixelFormat == VsiPixelFormat.Gray16);
                    break;
                case VsiPixelFormat.Gray10:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Gray8 ||
                        dest.PixelFormat == VsiPixelFormat.Gray12 ||
                        dest.PixelFormat == VsiPixelFormat.Gray16);
                    break;
                case VsiPixelFormat.Gray12:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Gray8 ||
                        dest.PixelFormat == VsiPixelFormat.Gray10 ||
                        dest.PixelFormat == VsiPixelFormat.Gray16);
                    break;
                case VsiPixelFormat.Gray16:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Gray8 ||
                             dest.PixelFormat == VsiPixelFormat.Gray10 ||
                             dest.PixelFormat == VsiPixelFormat.Gray12);
                    break;
                // The packed group, Bgr32_3x8/3x10 and Bgr64_3x12/3x16, converts only among its
                // own four depths, never to plain Bgr_3x or gray formats.
                case VsiPixelFormat.Bgr32_3x8:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr32_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x12 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x16);
                    break;
                case VsiPixelFormat.Bgr32_3x10:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr32_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x12 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x16);
                    break;
                case VsiPixelFormat.Bgr64_3x12:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr32_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr32_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x16);
                    break;
                case VsiPixelFormat.Bgr64_3x16:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr32_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr32_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr64_3x12);
                    break;
                // Plain three-channel BGR likewise converts only among Bgr_3x8, 3x10, 3x12 and
                // 3x16.
                case VsiPixelFormat.Bgr_3x8:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x12 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x16);
                    break;
                case VsiPixelFormat.Bgr_3x10:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x12 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x16);
                    break;
                case VsiPixelFormat.Bgr_3x12:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x16);
                    break;
                case VsiPixelFormat.Bgr_3x16:
                    flag = !(dest.PixelFormat == VsiPixelFormat.Bgr_3x8 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x10 ||
                        dest.PixelFormat == VsiPixelFormat.Bgr_3x12);
                    break;
                // Any source format outside the twelve listed fails with NotSupportedException
                // rather than a VsiException.
                default:
                    throw new NotSupportedException();
            }

            if (flag)
            {
                // A rejected pairing names both formats in the Filter_UnsupportedFormat message.
                string message = string.Format("src format = {0}, dest format = {1}",
                    src.PixelFormat, dest.PixelFormat);
                throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat, message);
            }

            //　変換処理
            //pParam（FilterBitsParameters.VsiTransformBitsParameter）には
            //FilterBitsParametersの構造体部parameterの実態が入ることになる。
            //この呼び出しではcsモジュールからネイティブDLL関数へ呼び出すための入れ物を渡しているということ。
            bool result = VsiTransformBits(pSrc, pDest, ref ((FilterBitsParameters)parameter).parameter, parallelProc);
            // Only the DLL's bool result is checked, and a false return carries no further detail.
            if (!result)
            {
                throw new VsiException(VsiException.Errors.DllFunctionException);
            }
        }

        /// <summary>
        /// Typed convenience overload with no ROI, which runs with parallel processing on.
        /// </summary>
        public void Do(IVsiImage src, IVsiImage dest, FilterBitsParameters parameter)
        {
            this.Do(src, dest, null, parameter);
        }
    }
}
