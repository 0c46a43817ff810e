/*
 * Byte-packed pair of a double coefficient and its calibration unit.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsiSimpleCalibration
    {
        public Double Coefficient;
        public VsiCalibrationUnit Unit;
    }
}
