/*
 * Column showing the roughness Ra of a profile result, implemented as a roughness column, with the
 * unit derived from both calibrations. It is visible only in Profile measurement mode and the
 * Basic chart mode.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileRoughnessRaColumn : IDisplayRoughnessColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.ProfileRoughnessRa;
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
            return ProfileResult.GetRoughnessRaUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ProfileResult;
            if (tmp != null)
            {
                // Compared profiles give an empty cell, as do results whose Ra is empty, so Value
                // is read only when a value exists.
                if (tmp.ComparisonProfile == null)
                {
                    if (!tmp.RoughnessRa.IsEmpty)
                    {
                        return MeasurementValueStringMaker.GetMeasurementValueString(tmp.RoughnessRa.Value);
                    }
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
