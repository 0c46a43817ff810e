/*
 * Column showing the circulality of extended-profile circle results, with the unit taken from
 * ExtendCircle for the given calibrations. It is visible only in Profile measurement mode and the
 * Extend chart mode, and other results give an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileCirculalityColumn : IDisplayProfileColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.Circulality;
            }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            if (mode == D3MeasurementMode.Profile)
            {
                return true;
            }
            return false;
        }

        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return ExtendCircle.GetUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ExtendCircle;
            if (tmp != null)
            {
                // An empty circulality gives a blank cell, so Value is read only when a value
                // exists.
                if (!tmp.Circulality.IsEmpty)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.Circulality.Value);
                }
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
    }
}
