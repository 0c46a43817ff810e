/*
 * Holds a minimum and maximum pair in sequential layout, packed to 8 bytes.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct VsiFilterProfileResult
    {
        public double Min;
        public double Max;
    }
}
