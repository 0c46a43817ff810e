/*
 * Holds the cutoff for a spline profile filter in a one-double internal struct with sequential
 * layout and 1-byte packing. The Cutoff property reads and writes that field directly.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class SplineProfileFilterParameter : IProfileFilterParameter
    {
        /// <summary>
        /// Leaves Cutoff at 0.0 until it is set.
        /// </summary>
        public SplineProfileFilterParameter()
        {
        }

        public SplineProfileFilterParameter(double cutoff)
        {
            this.Cutoff = cutoff;
        }

        public double Cutoff
        {
            set { this.parameter.Cutoff = value; }
            get { return this.parameter.Cutoff; }
        }

        internal VsiFilterProfileSplineParameter parameter;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiFilterProfileSplineParameter
        {
            public Double Cutoff;
        };
    }
}
