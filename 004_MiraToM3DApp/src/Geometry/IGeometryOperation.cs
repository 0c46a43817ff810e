/*
 * Raises DoSelection and exposes the selected point.
 */
using System;
using System.Drawing;

namespace MiraTo.M3DApp.Geometry
{
    internal interface IGeometryOperation
    {
        event EventHandler DoSelection;

        Point SelectPoint { get; }
    }
}
