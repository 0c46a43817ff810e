/*
 * Event data holding only a settable Cancel flag, false until a handler sets it.
 */
using System;

namespace MiraTo.D3Measurement.Geometry
{
    public class GeometryAnalyzingEventArgs : EventArgs
    {
        public GeometryAnalyzingEventArgs()
        {
        }

        public bool Cancel
        {
            get;
            set;
        }
    }
}
