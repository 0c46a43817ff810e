/*
 * Event data for a figure moving. Location is fixed at construction, while NewLocation is
 * settable, so a handler can replace the proposed position it received.
 */
using System;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    public class ChartFigureLocationChangingEventArgs : EventArgs
    {
        private PointD location;
        private PointD newLocation;

        public ChartFigureLocationChangingEventArgs(PointD _location, PointD _newLocation)
        {
            this.location = _location;
            this.newLocation = _newLocation;
        }

        public PointD Location
        {
            get { return location; }
        }

        public PointD NewLocation
        {
            get { return newLocation; }
            set { newLocation = value; }
        }
    }
}
