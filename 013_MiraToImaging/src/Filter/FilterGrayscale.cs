/*
 * Converts a BGR color image to the gray format of the same bit depth through the native
 * VsiTransformToGray. Do gets the native pointers, requires equal sizes, and accepts only BGR
 * 8/10/12/16-bit sources, plain or packed, paired with the matching Gray8/10/12/16 destination.
 * GetGrayImage and GetGrayTransformPixelFormat ask the DLL which gray format a source maps to, so
 * callers can allocate a matching destination before calling Do. The IntPtr overload wraps raw
 * native images for a single call.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterGrayscale : IVsFilter
    {
        #region 外部参照

        /// <summary>
        /// Native conversion, reached only after Do has checked sizes and formats.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiTransformToGray(IntPtr pSrcImage, IntPtr pDstImage, bool parallelProc);

        /// <summary>
        /// Native lookup from a source pixel format to the gray format that the conversion
        /// produces.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern VsiPixelFormat VsiGetGrayTransformPixelFormat(VsiPixelFormat format);

        #endregion 外部参照

        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            this.Do(src, dest, roi, parameter, true);
        }

        /// <summary>
        /// Checks run in this order: native data present, equal size (ArgumentException), format
        /// pairing, then conversion.
        /// </summary>
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
        {
            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDest = IntPtr.Zero;
            // Throws NotSupportedException if either image has no native data.
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

            //　画像の大きさが異なった場合、例外を発生
            if (!VSImaginDLL.VsiIsSameSize(pSrc, pDest))
            {
                throw new ArgumentException();
            }

            //　変換元画像形式の判定
            VsiImageData isrc = (VsiImageData)src;
            // These are direct casts, so an IVsiImage that is not a VsiImageData throws
            // InvalidCastException here, after the pointers were already resolved.
            VsiImageData idest = (VsiImageData)dest;

            // Each BGR source maps to exactly one gray destination of the same depth. For example,
            // Bgr64_3x12 needs Gray12, and a Bgr_3x10 source with a Gray12 destination is
            // rejected.
            switch (isrc.PixelFormat)
            {
                case VsiPixelFormat.Bgr_3x8:
                    if (dest.PixelFormat != VsiPixelFormat.Gray8)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr_3x16:
                    if (dest.PixelFormat != VsiPixelFormat.Gray16)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr_3x10:
                    if (dest.PixelFormat != VsiPixelFormat.Gray10)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr_3x12:
                    if (dest.PixelFormat != VsiPixelFormat.Gray12)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr32_3x8:
                    if (dest.PixelFormat != VsiPixelFormat.Gray8)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr64_3x16:
                    if (dest.PixelFormat != VsiPixelFormat.Gray16)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr32_3x10:
                    if (dest.PixelFormat != VsiPixelFormat.Gray10)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                case VsiPixelFormat.Bgr64_3x12:
                    if (dest.PixelFormat != VsiPixelFormat.Gray12)
                    {
                        throw new VsiException(VsiException.Errors.Filter_UnsupportedFormat);
                    }
                    break;
                // Gray sources, and every format not listed, raise NotSupportedException.
                default:
                    throw new NotSupportedException();
            }

            //　グレー変換処理
            VsiTransformToGray(pSrc, pDest, parallelProc);
        }

        /// <summary>
        /// Shortest overload, with no ROI, no parameter and parallel processing on.
        /// </summary>
        public void Do(IVsiImage src, IVsiImage dest)
        {
            this.Do(src, dest, null, null);
        }

        /// <summary>
        /// Wraps raw native image pointers in VsiImageData for one conversion. The using blocks
        /// dispose both wrappers afterwards, even if Do throws.
        /// </summary>
        public void Do(IntPtr src, IntPtr dest)
        {
            using (VsiImageData vsiSrc = new VsiImageData(src, false))
            using (VsiImageData vsiDest = new VsiImageData(dest, false))
            {
                this.Do(vsiSrc, vsiDest);
            }
        }

        /// <summary>
        /// Allocates a new image of the source's width and height in the gray format the DLL
        /// reports for that source. The caller owns the returned disposable VsiImageData.
        /// </summary>
        public VsiImageData GetGrayImage(IVsiImage srcImage)
        {
            return new VsiImageData(srcImage.Width, srcImage.Height,
                VsiGetGrayTransformPixelFormat(srcImage.PixelFormat));
        }

        /// <summary>
        /// Public passthrough to the native format lookup, for callers that allocate the
        /// destination themselves.
        /// </summary>
        public VsiPixelFormat GetGrayTransformPixelFormat(VsiPixelFormat format)
        {
            return VsiGetGrayTransformPixelFormat(format);
        }
    }
}
