/*
 * Computes density statistics over an image region through native routines and keeps the latest
 * results in private fields that read-only properties expose. The first two GetDensityFeatures
 * overloads take an image, either a VsiImageData or a raw native pointer, and an optional ROI.
 * When the ROI is null they build a full-image rectangle ROI, then pass its bounding rectangle, a
 * mask built from it and an optional gradation table as a managed double array. The other two
 * overloads take one or two mask images with matching mask values and place the table in unmanaged
 * memory referenced from a parameter struct, freed after the call. Each call replaces the stored
 * pixel count and statistics.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 濃度特徴量
    /// </summary>
    public class VsiDensityFeatures
    {
        /// <summary>
        /// A packed layout matching the native result, which the native routines fill in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiDensityFeaturesResult
        {
            public Int32 NumberOfPixels;
            public Int32 MinPixel;
            public Int32 MaxPixel;
            public VsmStatisticsS._VsmStatistics Statistics;
        }

        /// <summary>
        /// The parameter blocks carry the table as a raw pointer because a struct field cannot hold
        /// a managed array for the native side. Callers therefore copy the table into unmanaged
        /// memory first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct VsiDensityFeaturesOnMaskParameter
        {
            public Int32 MaskValue;
            public IntPtr GCalibrationTable;
        }
        /// <summary>
        /// Same as the single-mask block, with a second mask value placed before the table pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct VsiDensityFeaturesOnMask2Parameter
        {
            public Int32 MaskValue1;
            public Int32 MaskValue2;
            public IntPtr GCalibrationTable;
        }

        /// <summary>
        /// Set by every overload from the native result.
        /// </summary>
        private Int32 numberOfPixels;
        /// <summary>
        /// minPixel and maxPixel are set only by the two mask-image overloads.
        /// </summary>
        private Int32 minPixel;
        private Int32 maxPixel;
        /// <summary>
        /// 各統計値を保持します。
        /// </summary>
        private VsmStatisticsS stat;
        private VsmStatisticsS statHue;
        private VsmStatisticsS statLightness;
        private VsmStatisticsS statSaturation;

        /// <summary>
        /// 濃度特徴量を算出します。
        /// roiImageで指定される領域のみを画素EPA Nullを渡した場合,roiを全画面フォーカスで置きかえます。
        /// pGClbeNULLの場合、gclbを使用しません。lIndexで示されるチャンネルを利用します。
        /// </summary>
        /// <param name="pImageData"></param>
        /// <param name="pRoi"></param>
        /// <param name="pRoiImage"></param>
        /// <param name="channel"></param>
        /// <param name="gclb"></param>
        /// <param name="pResult"></param>
        /// <returns></returns>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiGetDensityFeatures(
            IntPtr pImageData,
            VsRect* pRoi,
            IntPtr pRoiImage,
            VsiChannel channel,
            double[] gclb,
            ref VsiDensityFeaturesResult pResult);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiGetDensityFeaturesHLS(
            IntPtr pImageData,
            VsRect* pRoi,
            IntPtr pRoiImage,
            int nb,
            double[] gclb,
            ref VsmStatisticsS pResultH,
            ref VsmStatisticsS pResultL,
            ref VsmStatisticsS pResultS,
            bool parallelProc);

        /// <summary>
        /// Takes the ROI rectangle as a pointer, so a null pointer can be passed when there is no
        /// ROI, as the mask overloads do.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiGetDensityFeaturesOnMask(
            IntPtr pImageData,
            VsRect* pRoi,
            IntPtr pRoiImage,
            IntPtr pMaskImage,
            ref VsiDensityFeaturesOnMaskParameter pParameter,
            VsiChannel channel,
            out VsiDensityFeaturesResult pResult);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiGetDensityFeaturesOnMask2(
            IntPtr pImageData,
            VsRect* pRoi,
            IntPtr pRoiImage,
            IntPtr pMaskImage1,
            IntPtr pMaskImage2,
            ref VsiDensityFeaturesOnMask2Parameter pParameter,
            VsiChannel channel,
            out VsiDensityFeaturesResult pResult);
        /// <summary>
        /// 濃度特徴量クラスのコンストラクタです。
        /// </summary>
        public VsiDensityFeatures()
        {
        }

        /// <summary>
        /// The pixel count from the most recent call, and 0 before any call.
        /// </summary>
        public Int32 NumberOfPixels
        {
            get { return this.numberOfPixels; }
        }
        /// <summary>
        /// Replaced from the result of the most recent GetDensityFeatures call.
        /// </summary>
        public VsmStatisticsS Statistics
        {
            get { return this.stat; }
        }

        public VsmStatisticsS StatisticsHue
        {
            get { return this.statHue; }
        }
        public VsmStatisticsS StatisticsLightness
        {
            get { return this.statLightness; }
        }
        public VsmStatisticsS StatisticsSatulation
        {
            get { return this.statSaturation; }
        }

        /// <summary>
        /// 濃度特徴量を取ります。
        /// </summary>
        /// <param name="pImageData"></param>
        /// <param name="roi"></param>
        /// <param name="channel"></param>
        /// <param name="pGClb"></param>
        public unsafe void GetDensityFeatures(
            IVsiImage image,
            IRoi pRoi,
            VsiChannel channel,
            Calibration pGClb)
        {
            // Only VsiImageData is accepted, because its native pointer is needed; any other
            // IVsiImage throws NotSupportedException.
            if (!(image is VsiImageData))
            {
                throw new NotSupportedException();
            }
            VsiImageData imageData = (VsiImageData)image;

            IRoi roi = pRoi;
            // Holds an ROI only when this method creates one, so the finally block disposes that
            // one and never the caller's ROI.
            RectangleRoi roiFull = null;
            try
            {
                if (roi == null)
                {
                    roiFull = new RectangleRoi();
                    // Builds a full-image rectangle from the origin to the last pixel; for a
                    // 640×480 image the arguments are 0, 0, 639, 479.
                    roiFull.Rectangle.SetPosition(0, 0, imageData.Width - 1, imageData.Height - 1);
                    roi = roiFull;
                }
                // Gets the ROI's bounding rectangle for this image size. r is a local, so the
                // address passed to the native call stays valid for the whole call.
                VsRect r = roi.GetOuterRectangle(imageData.Width, imageData.Height).VsRect;

                // Stays null when no calibration is given, and a null array reaches the native
                // side as a null pointer.
                double[] gclb = null;
                if (pGClb != null)
                {
                    // 階調変換式を作ります。
                    Int32 graybits = imageData.Depth;
                    // The table has one entry per value of Depth; with a Depth of 256 it holds 256
                    // doubles, filled from index 0.
                    gclb = new double[graybits];
                    pGClb.CreateCalibrationTable(gclb, 0, graybits);
                }

                // 画像マスクを作ります。
                MaskImage maskImage = roi.GetMask(imageData.Width, imageData.Height);
                VsiDensityFeaturesResult result = new VsiDensityFeaturesResult();
                // The marshaller pins the managed table for the duration of the call, and the
                // result struct is filled by reference.
                VsiGetDensityFeatures(imageData.ImageDataPointer, &r, maskImage.ImageDataPointer, channel, gclb, ref result);
                this.numberOfPixels = result.NumberOfPixels;
                // Only the pixel count and the statistics are copied out; this overload does not
                // keep MinPixel or MaxPixel.
                this.stat = new VsmStatisticsS();
                this.stat.Statistics = result.Statistics;
            }
            finally
            {
                // Disposes only the internally created full-image ROI.
                if (roiFull != null)
                {
                    roiFull.Dispose();
                }
            }
        }

        /// <summary>
        /// 濃度特徴量を取ります。
        /// </summary>
        /// <param name="pImageData"></param>
        /// <param name="roi"></param>
        /// <param name="channel"></param>
        /// <param name="pGClb"></param>
        public unsafe void GetDensityFeatures(
            IntPtr image,
            IRoi pRoi,
            VsiChannel channel,
            Calibration pGClb)
        {
            // Reads the native image header at the pointer into a struct for the width, height and
            // pixel format. The native call still receives the caller's pointer itself.
            VSImaginDLL.VsiImageData imageData = ImageDataUtil.PtrToStruct(image);

            IRoi roi = pRoi;
            RectangleRoi roiFull = null;
            try
            {
                if (roi == null)
                {
                    roiFull = new RectangleRoi();
                    roiFull.Rectangle.SetPosition(0, 0, imageData.Width - 1, imageData.Height - 1);
                    roi = roiFull;
                }
                VsRect r = roi.GetOuterRectangle(imageData.Width, imageData.Height).VsRect;

                double[] gclb = null;
                if (pGClb != null)
                {
                    // 階調変換式を作ります。
                    Int32 graybits = (int)VSImaginDLL.VsiGetDepth(imageData.PixelFormat);
                    gclb = new double[graybits];
                    pGClb.CreateCalibrationTable(gclb, 0, graybits);
                }

                // 画像マスクを作ります。
                MaskImage maskImage = roi.GetMask(imageData.Width, imageData.Height);
                VsiDensityFeaturesResult result = new VsiDensityFeaturesResult();
                // Makes the same call as the other ROI overload, with the caller's raw pointer as
                // the image.
                VsiGetDensityFeatures(image, &r, maskImage.ImageDataPointer, channel, gclb, ref result);
                this.numberOfPixels = result.NumberOfPixels;
                this.stat = new VsmStatisticsS();
                this.stat.Statistics = result.Statistics;
            }
            finally
            {
                if (roiFull != null)
                {
                    roiFull.Dispose();
                }
            }
        }
        
        /// <summary>
        /// 濃度特徴量を取ります。
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="pRoi"></param>
        /// <param name="pMaskImage"></param>
        /// <param name="maskValue"></param>
        /// <param name="gClb"></param>
        /// <param name="channel"></param>
        public unsafe void GetDensityFeatures(
            VsiImageData imageData,
            IRoi pRoi,
            VsiImageData pMaskImage,
            int maskValue,
            Calibration gClb,
            VsiChannel channel
            )
        {
            // 階調変換式を作ります。
            VsiDensityFeaturesOnMaskParameter param = new VsiDensityFeaturesOnMaskParameter();
            // The mask value reaches the native side inside the parameter struct, which is passed
            // by reference.
            param.MaskValue = maskValue;
            // Returns null when gClb is null, which leaves GCalibrationTable at zero.
            double[] gclb = GetGCalbTable(gClb, imageData);

            IntPtr ptr = IntPtr.Zero;
            try
            {
                if (gclb != null)
                {
                    // Allocates eight bytes per double, so a 256-entry table takes 2048 bytes. The
                    // copy lives in unmanaged memory, so the pointer in param stays valid however
                    // managed objects move.
                    ptr = Marshal.AllocHGlobal(8 * gclb.Length);
                    Marshal.Copy(gclb, 0, ptr, gclb.Length);
                }
                param.GCalibrationTable = ptr;
                VsRect rr;
                // With a null ROI the rectangle pointer stays null and the ROI mask pointer is
                // zero. Unlike the ROI overloads, no full-image ROI is substituted here.
                VsRect* r = null;
                if (pRoi != null)
                {
                    rr = pRoi.GetOuterRectangle(imageData.Width, imageData.Height).VsRect;
                    // rr is a local, so its address remains valid until the method returns, which
                    // covers the native call.
                    r = &rr;
                }
                MaskImage maskImage = null;
                if (pRoi != null)
                {
                    maskImage = pRoi.GetMask(imageData.Width, imageData.Height);
                }
                VsiDensityFeaturesResult result;
                // pMaskImage is dereferenced here, so it must not be null.
                VsiGetDensityFeaturesOnMask(imageData.ImageDataPointer, r, maskImage != null ? maskImage.ImageDataPointer : IntPtr.Zero, pMaskImage.ImageDataPointer, ref param, channel, out result);
                this.numberOfPixels = result.NumberOfPixels;
                this.stat = new VsmStatisticsS();
                this.stat.Statistics = result.Statistics;
                // Unlike the ROI overloads, this one also keeps the minimum and maximum pixel
                // values from the result.
                this.minPixel = result.MinPixel;
                this.maxPixel = result.MaxPixel;
            }
            finally
            {
                // Frees the table only when one was allocated. finally runs even if the ROI code
                // or the native call throws, so the unmanaged table is released on every path.
                if (ptr != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }

        /// <summary>
        /// 濃度特徴量を取ります。
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="pRoi"></param>
        /// <param name="pMaskImage1"></param>
        /// <param name="pMaskImage2"></param>
        /// <param name="maskValue1"></param>
        /// <param name="maskValue2"></param>
        /// <param name="gClb"></param>
        /// <param name="channel"></param>
        public unsafe void GetDensityFeatures(
            VsiImageData imageData,
            IRoi pRoi,
            VsiImageData pMaskImage1,
            VsiImageData pMaskImage2,
            int maskValue1,
            int maskValue2,
            Calibration gClb,
            VsiChannel channel
            )
        {
            // 階調変換式を作ります。
            VsiDensityFeaturesOnMask2Parameter param = new VsiDensityFeaturesOnMask2Parameter();
            // The two mask values are paired with the two mask images in argument order.
            param.MaskValue1 = maskValue1;
            param.MaskValue2 = maskValue2;
            double[] gclb = GetGCalbTable(gClb, imageData);

            IntPtr ptr = IntPtr.Zero;
            try
            {
                if (gclb != null)
                {
                    ptr = Marshal.AllocHGlobal(8 * gclb.Length);
                    Marshal.Copy(gclb, 0, ptr, gclb.Length);
                }
                param.GCalibrationTable = ptr;
                VsRect rr;
                VsRect* r = null;
                if (pRoi != null)
                {
                    rr = pRoi.GetOuterRectangle(imageData.Width, imageData.Height).VsRect;
                    r = &rr;
                }
                MaskImage maskImage = null;
                if (pRoi != null)
                {
                    maskImage = pRoi.GetMask(imageData.Width, imageData.Height);
                }
                VsiDensityFeaturesResult result;
                // Both mask images are dereferenced and must be non-null; the ROI is handled as in
                // the single-mask overload.
                VsiGetDensityFeaturesOnMask2(imageData.ImageDataPointer, r, maskImage != null ? maskImage.ImageDataPointer : IntPtr.Zero, pMaskImage1.ImageDataPointer, pMaskImage2.ImageDataPointer, ref param, channel, out result);
                this.numberOfPixels = result.NumberOfPixels;
                this.stat = new VsmStatisticsS();
                this.stat.Statistics = result.Statistics;
                this.minPixel = result.MinPixel;
                this.maxPixel = result.MaxPixel;
            }
            finally
            {
                if (ptr != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }

        /// <summary>
        /// Builds the gradation table shared by the mask overloads. It returns null when pGClb is
        /// null, and otherwise a table with one entry per value of Depth, filled from index 0.
        /// </summary>
        private static double[] GetGCalbTable(Calibration pGClb, VsiImageData imageData)
        {
            double[] result = null;
            if (pGClb != null)
            {
                // 階調変換式を作ります。
                int graybits = imageData.Depth;
                result = new double[graybits];
                pGClb.CreateCalibrationTable(result, 0, graybits);
            }
            return result;
        }
    }
}
