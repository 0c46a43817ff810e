/*
 * Record of a height calibration value with a minimum and maximum, packed sequentially for
 * interop.
 */
using System.Runtime.InteropServices;
using MiraTo.D2Figure;


namespace MiraTo.Imaging
{
    /// <summary>
    /// 高さ校正情報を表します。
    /// </summary>
    /// <seealso cref="VsiCalibration"/>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct VsiHeightCalibration
    {
        public double Calibration;
        public double Min;
        public double Max;
    }
}
