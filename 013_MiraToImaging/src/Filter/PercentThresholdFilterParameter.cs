/*
 * Holds a threshold range as percentages from 0 to 100 of an image's measured density span. For a
 * given image it converts that range into an absolute ThresholdFilterParameters.
 */
namespace MiraTo.Imaging.Filter
{
    public class PercentThresholdFilterParameter : IVsFilterParameters
    {
        public const int MinThreshold = 0;
        public const int MaxThreshold = 100;
        /// <summary>
        /// The default range covers the full span, from 0 to 100.
        /// </summary>
        private VsRange threshold = new VsRange(MinThreshold, MaxThreshold);

        public VsRange Threshold
        {
            get { return this.threshold; }
            set { this.threshold = value; }
        }

        /// <summary>
        /// Requires Lo no greater than Hi, with both inside 0 to 100. An inverted range fails
        /// first.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if (this.threshold.Hi < this.threshold.Lo)
            {
                return false;
            }

            if (this.threshold.Lo < MinThreshold || this.threshold.Hi > MaxThreshold)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Measures the image's density min and max, then maps each percentage onto that span.
        /// Example: min 20 and max 220 give a span of 200. Lo 10 gives 20.0 through HalfAdjust,
        /// plus 20, which is 40. Hi 90 gives 180.0, plus 20, which is 200.
        /// </summary>
        internal ThresholdFilterParameters ToThresholdFilterParameters(IVsiImage image)
        {
            VsiDensityFeatures feature = new VsiDensityFeatures();

            //　濃度の統計を取得
            feature.GetDensityFeatures(image, null, VsiChannel.Indifference, null);
            //　最小輝度値
            int minVal = (int)feature.Statistics.Min;
            //　輝度幅
            int val = (int)feature.Statistics.Max - minVal;
            int lo = (int)NumUtil.HalfAdjust(val * this.threshold.Lo / 100.0) + minVal;
            int hi = (int)NumUtil.HalfAdjust(val * this.threshold.Hi / 100.0) + minVal;

            ThresholdFilterParameters param = new ThresholdFilterParameters();
            param.Threshold = new VsRange(lo, hi);
            return param;
        }

        /// <summary>
        /// Scales Lo as a percentage of maxVal and clamps the result to 0 through maxVal. For
        /// example, maxVal 200 with Lo 25 gives 50.0 before HalfAdjust.
        /// </summary>
        private int GetThreshold(int th, int maxVal)
        {
            return NumUtil.AdjustRange((int)NumUtil.HalfAdjust((double)maxVal * (double)this.threshold.Lo / 100.0), 0, maxVal);
        }
    }
}
