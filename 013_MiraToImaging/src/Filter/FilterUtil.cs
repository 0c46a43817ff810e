/*
 * Shared helpers used around native filter calls. They resolve IVsiImage objects to native image
 * pointers and throw if a pointer is zero. They check that two native images have the same size.
 * After a filter has written the destination, they restore source pixels wherever an ROI mask is
 * 0. VsFilterBase calls them in the order GetImageDatas, CheckSameSizeImage, then its filter, then
 * ReflectInRoi.
 */
using System;

namespace MiraTo.Imaging.Filter
{
    internal static class FilterUtil
    {
        //　各フィルタごとの処理のために使用する
        //　フィルタ処理はフィルタレシピ（パラメータ）によって異なるが、
        //　base.Do()等はAPI呼び出し前共通処理内容が書かれており、traitのような共通部品として利用している
        public static void GetImageDatas(IVsiImage src, IVsiImage dest, ref IntPtr pSrc, ref IntPtr pDest)
        {
            pSrc = ImageDataUtil.GetVsiImageData(src);
            pDest = ImageDataUtil.GetVsiImageData(dest);

            //　画像データが無い、または壊れている時は例外スロー。
            if (pSrc == IntPtr.Zero || pDest == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Single-image variant, which throws the same NotSupportedException when no native data
        /// exists.
        /// </summary>
        public static void GetImageData(IVsiImage src, ref IntPtr pSrc)
        {
            pSrc = ImageDataUtil.GetVsiImageData(src);
            if (pSrc == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }
        }

        //　処理元画像と処理先画像が同じ大きさであることの確認
        //　その他、共通部分に任されていないことはsubclassフィルタで実装。
        public static void CheckSameSizeImage(IntPtr pSrc, IntPtr pDest)
        {
            // Raised as ArgumentException, while some filters report the same condition as a
            // VsiException.
            if (!VSImaginDLL.VsiIsSameSize(pSrc, pDest))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Copies source pixels back into dest wherever the ROI mask is 0, limited to the outer
        /// rectangle the ROI reports for the source's size. Pixels with a non-zero mask keep the
        /// filtered result.
        /// </summary>
        public static void ReflectInRoi(IntPtr src, IntPtr dest, IRoi roi)
        {
            // With no ROI, nothing is restored.
            if (roi == null)
            {
                return;
            }

            // A non-reversed RectangleRoi also returns early. Every other ROI, a reversed
            // rectangle included, goes through the per-pixel mask.
            if (roi is RectangleRoi && !roi.IsReverse)
            {
                return;
            }

            VSImaginDLL.VsiImageData isrc = ImageDataUtil.PtrToStruct(src);
            VSImaginDLL.VsiImageData idest = ImageDataUtil.PtrToStruct(dest);
            // The mask and rectangle are built from the source's width and height only, so dest
            // must have the same size. VsFilterBase checks this before calling here.
            MaskImage mask = roi.GetMask(isrc.Width, isrc.Height);
            MiraTo.D2Figure.D2Rectangle rect = roi.GetOuterRectangle(isrc.Width, isrc.Height);
            int top = rect.Top;
            int bottom = rect.Bottom;
            int left = rect.Left;
            // Right and Bottom are inclusive. Left 10 and Right 19 give a lineWidth of 10, and
            // rows run from Top through Bottom.
            UInt32 lineWidth = (UInt32)(rect.Right - left + 1);
            // Row buffers are allocated once and reused for every row.
            int[] maskLine = new int[lineWidth];
            // Non-BGR formats are read and written as one plane through Indifference, while BGR
            // formats go channel by channel.
            if (!VSImaginDLL.VsiIsFormatBgr(isrc.PixelFormat))
            {
                // RGB形式以外のとき
                int[] srcLine = new int[lineWidth];
                int[] destLine = new int[lineWidth];
                for (int y = top; y <= bottom; y++)
                {
                    VSImaginDLL.VsiGetLinePixel(mask.ImageDataPointer, left, y, VsiChannel.Indifference,
                        maskLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(src, left, y, VsiChannel.Indifference, srcLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(dest, left, y, VsiChannel.Indifference, destLine, lineWidth);
                    // A mask value of 0 puts the source value back, and any other value leaves the
                    // filtered dest value.
                    for (int x = 0; x < lineWidth; x++)
                    {
                        if (maskLine[x] == 0)
                        {
                            destLine[x] = srcLine[x];
                        }
                    }
                    // The whole row span is written back, including the dest pixels that were read
                    // unchanged.
                    VSImaginDLL.VsiSetLinePixel(dest, left, y, VsiChannel.Indifference, destLine, lineWidth);
                }
            }
            else
            {
                // RGB形式のとき
                int[] srcRLine = new int[lineWidth];
                int[] srcGLine = new int[lineWidth];
                int[] srcBLine = new int[lineWidth];
                int[] destRLine = new int[lineWidth];
                int[] destGLine = new int[lineWidth];
                int[] destBLine = new int[lineWidth];
                for (int y = top; y <= bottom; y++)
                {
                    VSImaginDLL.VsiGetLinePixel(mask.ImageDataPointer, left, y, VsiChannel.Indifference,
                        maskLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(src, left, y, VsiChannel.Red, srcRLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(src, left, y, VsiChannel.Green, srcGLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(src, left, y, VsiChannel.Blue, srcBLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(dest, left, y, VsiChannel.Red, destRLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(dest, left, y, VsiChannel.Green, destGLine, lineWidth);
                    VSImaginDLL.VsiGetLinePixel(dest, left, y, VsiChannel.Blue, destBLine, lineWidth);
                    // The same mask rule applies to all three channels at once, so a pixel is
                    // restored or kept as a whole.
                    for (int x = 0; x < lineWidth; x++)
                    {
                        if (maskLine[x] == 0)
                        {
                            destRLine[x] = srcRLine[x];
                            destGLine[x] = srcGLine[x];
                            destBLine[x] = srcBLine[x];
                        }
                    }
                    VSImaginDLL.VsiSetLinePixel(dest, left, y, VsiChannel.Red, destRLine, lineWidth);
                    VSImaginDLL.VsiSetLinePixel(dest, left, y, VsiChannel.Green, destGLine, lineWidth);
                    VSImaginDLL.VsiSetLinePixel(dest, left, y, VsiChannel.Blue, destBLine, lineWidth);
                }
            }
        }
    }
}
