/*
 * Removes a fitted background plane from a height image when XYZ mode is used, optionally also
 * processing attached RGB24 images and mask data. The plane is built lazily on the first
 * IsAbleFlatten or Correct call, either from the whole image or from three points with a peek
 * size, using work copies of both calibrations. Correct turns the plane's coefficients into
 * per-axis slopes and intercepts and hands the actual image processing to a shared static core.
 * Afterwards it maps the resulting height calibration back to the source unit and intercept.
 */
using System;
using System.Drawing;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
    /// <summary>
    /// XYZモード時に平面で背景補正を行うクラスです。
    /// </summary>
    internal class FlattenBackgroundXyz
    {
        #region static members
        /// <summary>
        /// A single core instance is shared by every FlattenBackgroundXyz; both the static
        /// GetMemorySize and each Correct call delegate to it.
        /// </summary>
        private static IFlattenBackgroundXyzCore core = new FlattenBackgroundXyzCore();

        #endregion

        public FlattenBackgroundXyz(Dib srcHeightImage, Calibration clb, Calibration gClb)
        {
            this.srcHeightImage = srcHeightImage;
            this.srcClb = clb;
            this.srcGClb = gClb;
        }

        /// <summary>
        /// Storing non-null points makes Initialize build the plane from these three points and the
        /// peek size instead of from the whole image.
        /// </summary>
        public FlattenBackgroundXyz(Dib srcHeightImage, Calibration clb, Calibration gClb
            , int peekSize, Point pt1, Point pt2, Point pt3)
            : this(srcHeightImage, clb, gClb)
        {
            this.points = new Point[] { pt1, pt2, pt3 };
            this.peekSize = peekSize;
        }

        public static IMemorySizeChecker GetMemorySize(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData)
        {
            return core.GetMemorySize(imageWidth, imageHeight, hasAttatchImages, hasMaskData);
        }

        /// <summary>
        /// basePlane doubles as the "initialized" flag. A zero CoeffC would make Correct divide by
        /// zero when solving the plane for height, so such a plane is reported as not flattenable.
        /// </summary>
        public bool IsAbleFlatten()
        {
            if (basePlane == null)
            {
                Initialize();
            }

            return (basePlane.Plane.CoeffC != 0d);
        }

        public void Correct(Dib destHeightImage, MaskData destMaskData, Dib[] srcAttatchImages, Dib[] destAttatchImages
            , out int baseHeight, out Calibration newGClb)
        {
            // Attached images must be RGB24 and the same size as the height image;
            // destAttatchImages is checked only when sources are given.
            if (srcAttatchImages != null)
            {
                foreach (var srcAttatchImage in srcAttatchImages)
                {
                    if (srcAttatchImage.ImageType != ImageTypes.RGB24)
                    {
                        throw new ArgumentException("invalid image type", nameof(srcAttatchImages));
                    }
                    if (srcAttatchImage.Size != this.srcHeightImage.Size)
                    {
                        throw new ArgumentException("invalid image size", nameof(srcAttatchImages));
                    }
                }
                foreach (var destAttatchImage in destAttatchImages)
                {
                    if (destAttatchImage.ImageType != ImageTypes.RGB24)
                    {
                        throw new ArgumentException("invalid image type", nameof(destAttatchImages));
                    }
                    if (destAttatchImage.Size != this.srcHeightImage.Size)
                    {
                        throw new ArgumentException("invalid image size", nameof(destAttatchImages));
                    }
                }
            }

            // This call also guarantees that Initialize has run, so workClb, workGClb and
            // basePlane are set before they are read below.
            if (!IsAbleFlatten())
            {
                throw new InvalidOperationException();
            }

            double a = this.basePlane.Plane.CoeffA;
            double b = this.basePlane.Plane.CoeffB;
            double c = this.basePlane.Plane.CoeffC;
            double d = -this.basePlane.Plane.CoeffD;
            // Both intercepts are the same value, CoeffD / c. For example, with a=1, b=2, c=4 and
            // CoeffD=8, d is -8, slopeX is -0.25, slopeY is -0.5, and both intercepts are 2.
            double slopeX = -a / c;
            double interceptX = -d / c;
            double slopeY = -b / c;
            double interceptY = - d / c;

            baseHeight = this.basePlane.BaseHeight;

            int tc = Environment.TickCount;
            Logging.TraceLog.WriteLine($"FlattenBackgroundXyz Begin");
            core.XyzPlaneFlattenBackground(this.srcHeightImage, destHeightImage, destMaskData
                , srcAttatchImages, destAttatchImages, this.workClb, this.workGClb
                , slopeX, interceptX, slopeY, interceptY, out newGClb);
            Logging.TraceLog.WriteLine($"FlattenBackgroundXyz End time={Environment.TickCount - tc}");

            // The core worked with zero-intercept work calibrations, so the new height calibration
            // is converted to the source unit and the source intercept is added back.
            newGClb.Convert(srcGClb.Unit);
            newGClb.Intercept += srcGClb.Intercept;
        }

        private void Initialize()
        {
            // Cloning keeps the caller's calibrations unchanged, because the work copies are
            // re-united and have their intercepts cleared below.
            this.workClb = srcClb.Clone();
            this.workGClb = srcGClb.Clone();

            Calibration.AdjustUnitToSmaller(this.workClb, this.workGClb);

            // With the intercepts zeroed, the plane is fitted on slope-scaled values only; Correct
            // restores the source height intercept afterwards.
            this.workClb.Intercept = 0;
            this.workGClb.Intercept = 0;

            this.basePlane = new LevelCorrectionBasePlane();
            if (this.points == null)
            {
                basePlane.Create(this.srcHeightImage, this.workClb.Slope, this.workGClb.Slope);
            }
            else
            {
                basePlane.Create(this.srcHeightImage, this.workClb.Slope, this.workGClb.Slope, this.points, this.peekSize);
            }
        }

        private Dib srcHeightImage;
        private Calibration srcClb;
        private Calibration srcGClb;
        private Point[] points;
        private int peekSize;

        /// <summary>
        /// These stay null until Initialize runs on first use.
        /// </summary>
        private Calibration workClb;
        private Calibration workGClb;
        private LevelCorrectionBasePlane basePlane;
    }
}
