/*
 * Supplies the geometry area column of the measurement result list. It is shown only in Geometry
 * mode, and its unit comes from GeometryResult.GetAreaUnitString for the XY and Z calibrations.
 * The cell shows Area.Value of a GeometryResult, formatted by MeasurementValueStringMaker.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class AreaColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.GeometryArea; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.Geometry:
                    return true;
                default:
                    return false;
            }
        }

        public string GetValueUnit(MiraTo.D3Measurement.Calibration calib, MiraTo.D3Measurement.Calibration zCalib)
        {
            return GeometryResult.GetAreaUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Any other result type gives an empty cell rather than a value.
            if (result is MiraTo.D3Measurement.Geometry.GeometryResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((MiraTo.D3Measurement.Geometry.GeometryResult)result).Area.Value
                    );
            }
            return string.Empty;
        }
    }
}
