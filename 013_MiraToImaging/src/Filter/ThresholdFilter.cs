/*
 * Binarizes a grayscale source into a 1-bit or 8-bit indexed destination with a native threshold
 * call. For ROIs that are not forward rectangles, it then clears destination pixels outside the
 * ROI mask. It implements IVsFilter directly and accepts either ThresholdFilterParameters or
 * PercentThresholdFilterParameter, turning the latter into the former using the source image. The
 * steps run in order: parameter selection, pointer lookup, size and format checks, native
 * threshold on the ROI's outer rectangle, then a row-by-row mask pass.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 二値化フィルタ。
	/// </summary>
	public class ThresholdFilter :IVsFilter
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterThreshold(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref ThresholdFilterParameters.VsiFilterThresholdParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThresholdFilter()
        {
        }

        #region IVsFilter メンバ

        /// <summary>
        /// 階調閾値フィルタ処理を行います。
        /// </summary>
        /// <param name="src">元画像</param>
        /// <param name="dest">処理画像</param>
        /// <param name="roi">フィルタ処理を行う画像内のＲＯＩ領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            // Uses parallel processing by default.
            Do(src, dest, roi, parameter, true);
        }

        /// <summary>
        /// 階調閾値フィルタ処理を行います。
        /// </summary>
        /// <param name="src">元画像</param>
        /// <param name="dest">処理画像</param>
        /// <param name="roi">フィルタ処理を行う画像内のＲＯＩ領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
        {
            ThresholdFilterParameters filterparam = null;
            // The percent form is converted against src, so the resulting limits depend on that
            // image.
            if (parameter is ThresholdFilterParameters)
                filterparam = (ThresholdFilterParameters)parameter;
            else if(parameter is PercentThresholdFilterParameter)
                filterparam = ((PercentThresholdFilterParameter)parameter).ToThresholdFilterParameters(src);

            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDest = IntPtr.Zero;
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

            // Both checks run before the native call, so CheckFormat's ArgumentException is thrown
            // before the destination is written.
            FilterUtil.CheckSameSizeImage(pSrc, pDest);
            CheckFormat(pSrc, pDest);

            VsRect* pRoi = null;
            VsRect vRect = new VsRect();
            if (roi != null)
            {
                var d2Rect = roi.GetOuterRectangle(src.Width, src.Height);
                vRect = d2Rect.VsRect;
                pRoi = &vRect;
            }

            // The native call sees only the outer rectangle. The ROI's shape and reversal are
            // applied by the mask pass below.
            VsiFilterThreshold(pSrc, pDest, pRoi, ref filterparam.parameter, parallelProc);
            //--------------------------------------------------
            // ユニーク処理
            // ROIがRectangleRoiでreverseでない時は、すでにROI済みの状態になっている。
            // よって、何かをする必要はない。
            if (roi == null)
                return;

            if (roi is RectangleRoi && roi.IsReverse == false)
                return;


            VSImaginDLL.VsiImageData sData = ImageDataUtil.PtrToStruct(pSrc);
            VSImaginDLL.VsiImageData dData = ImageDataUtil.PtrToStruct(pDest);

            // The mask and bounds use the source's native width and height, so they cover the same
            // pixels the row buffers read.
            MaskImage maskImage = roi.GetMask(sData.Width, sData.Height);
            var d2rect = roi.GetOuterRectangle(sData.Width, sData.Height);
            int top = d2rect.Top;
            int bottom = d2rect.Bottom;
            int left = d2rect.Left;
            // Bounds are inclusive: Left 10 and Right 19 give a width of 10, so each row buffer
            // holds ten pixels.
            uint width = (uint)(d2rect.Right - left + 1);
            int[] maskBuffer = new int[width];
            int[] proceBuffer = new int[width];
            int[] rectBuffer = new int[width];
            for (int y = top; y <= bottom; y++)
            {
                VSImaginDLL.VsiGetLinePixel(maskImage.ImageDataPointer, left, y, 0, maskBuffer, width);
                VSImaginDLL.VsiGetLinePixel(pSrc, left, y, 0, proceBuffer, width);
                VSImaginDLL.VsiGetLinePixel(pDest, left, y, 0, rectBuffer, width);
                // Wherever the mask is 0 the destination pixel becomes 0, and other pixels keep
                // the threshold result. Only rows and columns inside the outer rectangle are
                // visited.
                for (int x = 0; x < width; x++)
                {
                    if (maskBuffer[x] == 0)
                    {
                        rectBuffer[x] = 0;
                    }
                }
                // The whole row segment is written back, unchanged pixels included.
                VSImaginDLL.VsiSetLinePixel(pDest, left, y, 0, rectBuffer, width);

            }



        }

        private void CheckFormat(IntPtr pSrc, IntPtr pDest)
        {
            VSImaginDLL.VsiImageData sData = ImageDataUtil.PtrToStruct(pSrc);
            VSImaginDLL.VsiImageData dData = ImageDataUtil.PtrToStruct(pDest);

            // This throws only when the source is not grayscale and the destination is also not
            // indexed. The next test then limits the destination to 1bpp or 8bpp indexed.
            if (VSImaginDLL.VsiIsFormatGrayscale(sData.PixelFormat) == false && VSImaginDLL.VsiIsFormatIndexed(dData.PixelFormat) == false)
                throw new ArgumentException();

            if ((dData.PixelFormat != VsiPixelFormat.Format1bppIndexed &&
                dData.PixelFormat != VsiPixelFormat.Format8bppIndexed))
            {
                throw new ArgumentException();
            }
        }
        #endregion
	}
}
