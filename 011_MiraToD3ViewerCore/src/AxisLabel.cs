/*
 * Holds one axis label's position in X, Y and Z together with the numeric value it shows.
 */
namespace MiraTo.D3Viewer.Core {
    class AxisLabel {
        public double X;
        public double Y;
        public double Z;
        public double Value;
    }
}
