/*
 * Horizontal profile cursor that adds a conversion of its chart value back to a height in the
 * measured data.
 */
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    public class ProfileLineHorizontalCursor : ProfileLineCursor
    {
        internal ProfileLineHorizontalCursor(IChartCursor _chartCursor)
            : base(_chartCursor)
        {
        }
        public ProfileLineHorizontalCursor(M3DChartColorLine _chartColorLine)
            : base(_chartColorLine)
        {
        }
        public ProfileLineHorizontalCursor(M3DChartCursor _chartCursor)
            : base(_chartCursor)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Passes the chart value through CalcOriginalValueD of the current result's ZCalibration.
        /// Without a result it returns NaN, so callers must check before using it.
        /// </summary>
        public double HeightOnD3
        {
            get
            {
                if (this.CurrentProfileResult == null)
                {
                    return double.NaN;
                }
                return this.CurrentProfileResult.ZCalibration.CalcOriginalValueD(this.Value);
            }
        }
    }
}
