/*
 * Column showing the roughness cutoff of a profile result, implemented as a roughness column. It
 * is visible only in Profile measurement mode and the Basic chart mode, and its unit string does
 * not depend on the calibrations passed in.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileRoughnessCutoffColumn : IDisplayRoughnessColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.ProfileRoughnessCutoff;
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
            return MeasurementValueStringMaker.GetProfileRughnessCutoffUnitString();
        }

        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ProfileResult;
            if (tmp != null)
            {
                // Both conditions must hold. A compared profile, or a result with roughness
                // disabled, leaves the cell empty.
                if (tmp.ComparisonProfile == null && tmp.EnableRoughness)
                {
                    return MeasurementValueStringMaker.GetProfileRughnessCutoffString(tmp.RoughnessCutoff);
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
