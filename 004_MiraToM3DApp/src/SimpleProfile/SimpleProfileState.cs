/*
 * Holds the comparison state. Copy updates the existing Comparison object from src instead of
 * replacing the reference.
 */
using MiraTo.M3DApp.SimpleProfile.Measurement.Comparison;

namespace MiraTo.M3DApp.SimpleProfile {
    public class SimpleProfileState {
        public SimpleProfileComparisonState Comparison { get; set; } = new SimpleProfileComparisonState();

        public void Copy(SimpleProfileState src) {
            this.Comparison.Copy(src.Comparison);
        }
    }
}
