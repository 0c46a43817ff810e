using System;

namespace MiraTo.M3DApp.Profile
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;

    /// <summary>
    /// Fits a straight line y = slope * x + intercept to sample points by least squares.
    /// </summary>
    public class MethodOfLeastSquares
    {
        /// <summary>
        /// How the residuals are measured.
        /// </summary>
        public enum Type
        {
            /// <summary>Vertical (Y) residuals.</summary>
            Linear,
            /// <summary>Vertical (Y) residuals, as Linear.</summary>
            Straight,
            /// <summary>Perpendicular residuals, not Y alone (X and Y in the same unit).</summary>
            NotY,
        }

        private readonly LinearFunction function;

        /// <summary>
        /// Fits the line to the points (x[i], y[i]).
        /// </summary>
        public MethodOfLeastSquares(Type type, double[] x, double[] y)
        {
            int n = x.Length;
            double meanX = 0, meanY = 0;
            for (int i = 0; i < n; i++)
            {
                meanX += x[i];
                meanY += y[i];
            }
            meanX /= n;
            meanY /= n;

            double sxx = 0, syy = 0, sxy = 0;
            for (int i = 0; i < n; i++)
            {
                double dx = x[i] - meanX;
                double dy = y[i] - meanY;
                sxx += dx * dx;
                syy += dy * dy;
                sxy += dx * dy;
            }

            double slope;
            if (type == Type.NotY && sxy != 0)
            {
                // Principal axis of the points: minimises the squared perpendicular distances.
                slope = (syy - sxx + Math.Sqrt((syy - sxx) * (syy - sxx) + 4 * sxy * sxy)) / (2 * sxy);
            }
            else
            {
                slope = sxy / sxx;
            }
            function = new LinearFunction(slope, meanY - slope * meanX);
        }

        /// <summary>
        /// The fitted line (a MiraTo.D2Model.LinearFunction).
        /// </summary>
        public IFunction Function
        {
            get { return function; }
        }
    }
}
