/*
 * Supplies the height standard deviation column of the result list. It is visible only in
 * AreaHeight mode, takes its unit from AreaHeightResult.GetStandardDeviationUnitString for the XY
 * and Z calibrations, and fills its cell with the StandardDeviation value of an AreaHeightResult.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class HeightStandardDeviationColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.AreaHeightStandardDeviation; }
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
            return AreaHeightResult.GetStandardDeviationUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Rows from other result types show an empty cell rather than a value.
            if (result is MiraTo.D3Measurement.AreaHeight.AreaHeightResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((MiraTo.D3Measurement.AreaHeight.AreaHeightResult)result).StandardDeviation.Value
                    );
            }
            return string.Empty;
        }
    }
}
