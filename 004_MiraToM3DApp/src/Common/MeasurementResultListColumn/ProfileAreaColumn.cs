/*
 * Column showing the area of a profile result, in units derived from the XY and Z calibrations. It
 * appears only in Profile measurement mode and the Basic chart mode, and any non-ProfileResult
 * input gives an empty cell.
 */
using System;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileAreaColumn : IDisplayProfileColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.ProfileArea;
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
                // A result that has a comparison profile leaves this cell empty. The comparison
                // areas are shown by their own upper and lower area columns instead.
                if (tmp.ComparisonProfile == null)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.Area.Value);
                }
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Basic;
        }
    }
}
