/*
 * Vertical profile cursor that adds ways to read its chart value as a sample index or as a
 * fraction of the profile length.
 */
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    public class ProfileLineVerticalCursor : ProfileLineCursor
    {
        internal ProfileLineVerticalCursor(IChartCursor _chartCursor)
            : base(_chartCursor)
        {
        }
        public ProfileLineVerticalCursor(M3DChartColorLine _chartColorLine)
            : base(_chartColorLine)
        {
        }
        public ProfileLineVerticalCursor(M3DChartCursor _chartCursor)
            : base(_chartCursor)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Converted by the current result's XToIndex; int.MinValue marks the case with no result.
        /// </summary>
        public int Position
        {
            get
            {
                if (this.CurrentProfileResult == null)
                {
                    return int.MinValue;
                }
                else
                {
                    var value = this.Value;
                    return this.CurrentProfileResult.XToIndex(value);
                }
            }
        }
        /// <summary>
        /// The value divided by the profile length; for example, 2.5 on a length of 10 gives 0.25.
        /// double.MinValue marks the case with no result, and a zero length follows double division
        /// rather than throwing.
        /// </summary>
        public double PositionRatio
        {
            get
            {
                if (this.CurrentProfileResult == null)
                {
                    return double.MinValue;
                }
                else
                {
                    return this.Value / this.CurrentProfileResult.Length;
                }
            }
        }
    }
}
