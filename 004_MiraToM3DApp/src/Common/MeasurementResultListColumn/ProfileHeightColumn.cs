/*
 * Column showing the height of a profile result, in the height unit derived from both
 * calibrations. It is visible in Profile measurement mode and in both the Basic and Comparison
 * chart modes, so one column serves plain and compared profiles.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileHeightColumn : IDisplayProfileColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.ProfileHeight;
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
            return ProfileResult.GetHeightUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ProfileResult;
            if (tmp != null)
            {
                // The choice depends on ComparisonResult. A result without one shows its own
                // Height, while a compared result shows the comparison's Height instead.
                if (tmp.ComparisonResult == null)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.Height.Value);
                }
                else
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.ComparisonResult.Height.Value);
                }
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Basic ||
                   profileChartMode == ProfileChartModeIndex.Comparison;
        }
    }
}
