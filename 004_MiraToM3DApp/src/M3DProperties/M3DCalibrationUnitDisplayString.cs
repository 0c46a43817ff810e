/*
 * Turns a calibration unit value into the text shown for it. It keeps no state, so cloning just
 * makes a fresh instance.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.M3DProperties
{
    internal sealed class M3DCalibrationUnitDisplayString : ICalibrationUnitDisplayString, ICloneable
    {
        #region Implementation of ICloneable

        /// <summary>
        /// With no fields to copy, a new instance is equivalent to this one.
        /// </summary>
        public object Clone()
        {
            return new M3DCalibrationUnitDisplayString();
        }

        #endregion

        #region Implementation of ICalibrationUnitDisplayString

        public string GetDisplayString(D3ViewerCalibrationUnit unit)
        {
            switch (unit)
            {
                case D3ViewerCalibrationUnit.pixel:
                    return "pixel";

                case D3ViewerCalibrationUnit.nm:
                    return "nm";

                // Micrometre and microinch text come from the UnitText resources, while the other
                // units use fixed literal strings.
                case D3ViewerCalibrationUnit.um:
                    return UnitText.MicroMeter;

                case D3ViewerCalibrationUnit.mil:
                    return "mil";

                case D3ViewerCalibrationUnit.mm:
                    return "mm";

                case D3ViewerCalibrationUnit.cm:
                    return "cm";

                case D3ViewerCalibrationUnit.inch:
                    return "inch";

                case D3ViewerCalibrationUnit.uinch:
                    return UnitText.MicroInch;

                // Any value outside the eight handled units yields an empty string instead of
                // throwing.
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
