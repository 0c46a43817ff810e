/*
 * The position is read and written as a PointD, while SetPoint takes an integer Point.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;


namespace MiraTo.M3DApp.Common.MeasurementResult
{
    internal interface IHeightMeasurementPosDrawer
    {
        bool Enabled { get; set; }
        PointD Point { get; set; }

        void SetPoint(Point value);
    }
}
