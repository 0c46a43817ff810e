/*
 * Column showing the upper area from a profile comparison, in the same area unit as the plain area
 * column. It is visible only in Profile measurement mode and the Comparison chart mode.
 */
using System;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileComparisonUpperAreaColumn : IDisplayProfileColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.ComparisonUpperArea;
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
            return ProfileResult.GetAreaUnitString(calib, zCalib);
        }


        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ProfileResult;
            if (tmp != null)
            {
                // A result without a comparison result has no upper area, so the cell stays empty;
                // any non-ProfileResult input also ends up empty.
                if (tmp.ComparisonResult != null)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.ComparisonResult.UpperArea.Value);
                }
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Comparison;
        }
    }
}
