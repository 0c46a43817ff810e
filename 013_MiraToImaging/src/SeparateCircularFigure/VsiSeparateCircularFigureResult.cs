/*
 * Byte-packed struct holding a count and an unmanaged pointer to separated-figure entries.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    unsafe internal struct VsiSeparateCircularFigureResult
    {
        public int Count;
        public VsiSeparatedCircularFigure* Figures;
    }
}
