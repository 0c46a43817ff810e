/*
 * Rotates an image, or the outer rectangle of a ROI, by the angle held in an
 * ImageRotationParameters. It can also ask the native side in advance for the size the rotated
 * result will have. It implements IVsFilter directly, so it does its own argument checks, pointer
 * lookup and ROI conversion. Both public paths check the parameter in the same order, copy the
 * parameter struct out of the object, and pass that copy by reference to native code.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo;
using MiraTo.D2Figure;

namespace MiraTo.Imaging.Filter
{
    /// <summary>
    /// 回転フィルタ。
    /// </summary>
    public class ImageRotation : IVsFilter
    {
        /// <summary>
        /// What goes by reference is a local copy, so the call never changes the parameter object
        /// itself.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiImageRotation(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref ImageRotationParameters.VsiImageRotationParameter pParameter,
            bool parallelProc);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe static extern private void VsiCalcRotationImageSize(
            IntPtr pSrcImage,
            VsRect* pRoi,
            ref ImageRotationParameters.VsiImageRotationParameter pParameter,
            out int width,
            out int height);

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ImageRotation()
        {
        }

        #region IVsFilter メンバ

        /// <summary>
        /// 回転フィルタ処理を行います。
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
        /// 回転フィルタ処理を行います。
        /// </summary>
        /// <param name="src">元画像</param>
        /// <param name="dest">処理画像</param>
        /// <param name="roi">フィルタ処理を行う画像内のＲＯＩ領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null is rejected first, so Validate is never called on a null reference. A wrong
            // type then gets ArithmeticException, and a failed Validate gets VsiException.
            if (parameter == null)
                throw new System.ArgumentNullException();

            if (!(parameter is ImageRotationParameters))
                throw new ArithmeticException();

            if (!parameter.Validate(src))
                throw new VsiException(VsiException.Errors.NotSupportedFunction);

            IntPtr pSrcImage = System.IntPtr.Zero;
            IntPtr pDstImage = System.IntPtr.Zero;
            FilterUtil.GetImageDatas(src, dest, ref pSrcImage, ref pDstImage);

            // pRoi stays null when no ROI is given. Otherwise it points at a stack local, which
            // needs no pinning. Only the ROI's outer rectangle is passed and no masking follows,
            // so a non-rectangular ROI acts as its bounding box.
            VsRect* pRoi = null;
            VsRect vRect = new VsRect();
            if (roi != null)
            {
                D2Rectangle d2rect = roi.GetOuterRectangle(src.Width, src.Height);
                vRect = d2rect.VsRect;
                pRoi = &vRect;
            }

            // Parameters returns a struct by value, so this is a copy of the stored angle.
            ImageRotationParameters.VsiImageRotationParameter vparam = ((ImageRotationParameters)parameter).Parameters;
            VsiImageRotation(pSrcImage, pDstImage, pRoi, ref vparam, parallelProc);
        }

        /// <summary>
        /// 回転フィルタ前の画像の情報をもとに回転後の予測サイズを求めます
        /// </summary>
        /// <param name="src">元画像</param>
        /// <param name="roi">フィルタ処理を行う画像内のＲＯＩ領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        public unsafe Size CalcImageSize(IVsiImage src, IRoi roi, IVsFilterParameters parameter)
        {

            if (parameter == null)
                throw new ArgumentNullException();

            if (!(parameter is ImageRotationParameters))
                throw new ArithmeticException();

            if (!parameter.Validate(src))
                throw new VsiException(VsiException.Errors.NotSupportedFunction);

            // Only the source is needed; the size calculation involves no destination image.
            IntPtr pSrcImage = ImageDataUtil.GetVsiImageData(src);

            VsRect* pRoi = null;
            VsRect vRect = new VsRect();
            if (roi != null)
            {
                D2Rectangle d2rect = roi.GetOuterRectangle(src.Width, src.Height);
                vRect = d2rect.VsRect;
                pRoi = &vRect;
            }

            int width = 0;
            int height = 0;

            ImageRotationParameters.VsiImageRotationParameter vparam = ((ImageRotationParameters)parameter).Parameters;
            // The native call fills width and height, and they are returned unchanged.
            VsiCalcRotationImageSize(pSrcImage, pRoi, ref vparam, out width, out height);
            return new Size(width, height);

        }
        #endregion
    }
}
