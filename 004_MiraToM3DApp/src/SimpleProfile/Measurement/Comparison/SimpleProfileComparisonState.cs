/*
 * Holds the base curve that comparison measurements share and compare against.
 */
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Comparison {
    // State of measurement processing
    public class SimpleProfileComparisonState {
        // Base curve
        public SimpleProfileComparisonBaseCurve BaseCurve { get; set; }

        /// <summary>
        /// Copies only the BaseCurve reference, so both states then share the same curve object.
        /// </summary>
        public void Copy(SimpleProfileComparisonState src) {
            this.BaseCurve = src.BaseCurve;
        }
    }
}
