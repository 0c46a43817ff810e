/*
 * Supplies the maximum height column of the result list. It is visible only in AreaHeight mode,
 * takes its unit from AreaHeightResult.GetMaxUnitString for the XY and Z calibrations, and fills
 * its cell with the Max value of an AreaHeightResult.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class HeightMaxColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.AreaHeightMax; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.AreaHeight:
                    return true;
                default:
                    return false;
            }
        }

        public string GetValueUnit(MiraTo.D3Measurement.Calibration calib, MiraTo.D3Measurement.Calibration zCalib)
        {
            return AreaHeightResult.GetMaxUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Rows from other result types show an empty cell rather than a value.
            if (result is MiraTo.D3Measurement.AreaHeight.AreaHeightResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((MiraTo.D3Measurement.AreaHeight.AreaHeightResult)result).Max.Value
                    );
            }
            return string.Empty;
        }
    }
}
