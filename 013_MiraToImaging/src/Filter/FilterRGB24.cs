/*
 * Converts an image into an 8-bit three-channel BGR destination through the native
 * VsiTransformToRGB24. Do resolves the native pointers, requires equal sizes, and requires the
 * destination to be Bgr_3x8. Whether the source format is accepted is left to the DLL's return
 * value. Do is virtual, so subclasses can replace the checks.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterRGB24 : IVsFilter
    {
        #region 外部参照

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiTransformToRGB24(IntPtr pSrcImage, IntPtr pDstImage, bool parallelProc);

        #endregion 外部参照

        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            this.Do(src, dest, roi, parameter, true);
        }

        /// <summary>
        /// Order: native data, native size check, destination format, wrapper size check, then
        /// conversion.
        /// </summary>
        public virtual void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter,
            bool parallelProc)
        {
            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDest = IntPtr.Zero;
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

            //　画像の大きさが異なった場合、例外を発生
            if (!VSImaginDLL.VsiIsSameSize(pSrc, pDest))
            {
                throw new ArgumentException();
            }

            //　形式の確認
            VsiImageData isrc = (VsiImageData)src;
            // Both images are cast to VsiImageData, so other IVsiImage implementations throw
            // InvalidCastException.
            VsiImageData idest = (VsiImageData)dest;

            // Only the destination format is fixed here. A Gray8 destination, for example, fails
            // with Filter_UnsupportedFormat.
            if (idest.PixelFormat != VsiPixelFormat.Bgr_3x8)
            {
                string message = string.Format("dest format = {0}", dest.PixelFormat);
                throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat, message);
            }

            // Compares the wrappers' Width and Height, and a mismatch reports PerformanceShortage
            // with all four dimensions.
            if (idest.Width != isrc.Width || idest.Height != isrc.Height)
            {
                string message = string.Format("src width = {0}, src height = {1}, " +
                    "dest width = {2}, dest height = {3}",
                    src.Width, src.Height, dest.Width, dest.Height);
                throw new VsiException(VsiException.Errors.PerformanceShortage, message);
            }

            //　処理を実行
            if (!VsiTransformToRGB24(pSrc, pDest, parallelProc))
            {
                // A false return from the DLL surfaces as NotSupportedException, not a
                // VsiException.
                throw new NotSupportedException();
            }
        }

        public void Do(IVsiImage src, IVsiImage dest)
        {
            this.Do(src, dest, null, null);
        }
    }
}
