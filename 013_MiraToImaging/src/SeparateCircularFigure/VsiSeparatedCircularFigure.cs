/*
 * Byte-packed struct that pairs unmanaged pointers to a circle and a polygon.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    unsafe internal struct VsiSeparatedCircularFigure
    {
        public VsCircle* Circle;
        public VsPolygon* Polygon;
    }
}
