/*
 * Carries a GeometryResult, fixed at construction, to event handlers together with a Cancel flag
 * they can set.
 */
using System;

namespace MiraTo.D3Measurement.Geometry
{
    public class GeometryAnalyzedEventArgs : EventArgs
    {
        public GeometryAnalyzedEventArgs(GeometryResult result)
        {
            Result = result;
        }

        public GeometryResult Result
        {
            get;
        }

        public bool Cancel
        {
            get;
            set;
        }
    }
}
