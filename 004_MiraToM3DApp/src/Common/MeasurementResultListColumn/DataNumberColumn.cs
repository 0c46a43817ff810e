/*
 * Provides a column that is visible in every measurement mode, and whose header, unit and cell
 * text are always empty strings, whatever the result.
 */
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class DataNumberColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return string.Empty; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            return true;
        }

        public string GetValueUnit(MiraTo.D3Measurement.Calibration calib, MiraTo.D3Measurement.Calibration zCalib)
        {
            return string.Empty;
        }

        public string GetValueString(IMeasurementResult result)
        {
            return string.Empty;
        }
    }
}
