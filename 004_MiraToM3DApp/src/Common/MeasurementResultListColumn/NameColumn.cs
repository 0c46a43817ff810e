/*
 * Column showing each result's name as produced by MeasurementResultNaming. It is visible in every
 * measurement mode and has no unit, so GetValueUnit returns an empty string whatever calibration
 * is passed.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class NameColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.Name;
            }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            return true;
        }

        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return string.Empty;
        }

        public string GetValueString(IMeasurementResult result)
        {
            return MeasurementResultNaming.GetMeasurementResultName(result);
        }
    }
}
