/*
 * Column showing the angle of profile results, visible only in Profile measurement mode and in the
 * Extend and Angle chart modes. Extended-profile angles are shown either as decimal degrees or as
 * degrees-minutes-seconds, depending on the application's ExtendProfile setting. Plain AngleResult
 * values go through the common value formatter, and any other result gives an empty cell.
 */
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Angle;
using MiraTo.M3DApp.Profile.Extend;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileAngleColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// Read on each GetValueString call, so a change to the angle display type takes effect on
        /// the next call without recreating the column.
        /// </summary>
        private readonly ApplicationSetting setting;

        public ProfileAngleColumn(ApplicationSetting setting)
        {
            this.setting = setting;
        }
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.Angle;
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

        /// <summary>
        /// The same unit string is returned whichever display type is selected.
        /// </summary>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return AngleResult.GetAngleUnitString();
        }

        public string GetValueString(IMeasurementResult result)
        {
            // ExtendAngle is tested before AngleResult, so an extended angle always takes the
            // formatting path chosen by the setting.
            var extendAngle = result as ExtendAngle;
            if (extendAngle != null)
            {
                // Any display type other than Degree falls to the degrees-minutes-seconds branch.
                if (setting.ExtendProfile.AngleDisplayType == ValueDisplayType.Degree)
                {
                    return ExtendProfileUtility.GetAngleMeasurementListString(extendAngle.Angle);
                }
                else
                {
                    return MathUtility.GetDegMinSecString(extendAngle.Angle.Value, ExtendProfileMessageResource.DegMinSecFormat);
                }
            }
            var tmp = result as AngleResult;
            if (tmp != null)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(tmp.Angle.Value);
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend ||
                   profileChartMode == ProfileChartModeIndex.Angle;
        }
    }
}
