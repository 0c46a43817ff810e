/*
 * Column showing the vertical distance of extended-profile distance results, with the unit taken
 * from ExtendDistance for the given calibrations. It is visible only in Profile measurement mode
 * and the Extend chart mode.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Distance;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class ProfileDistanceVerticalColumn : IDisplayProfileColumn
    {
        public string ColumnName
        {
            get
            {
                return MeasurementItemNames.DistanceVertical;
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
            return ExtendDistance.GetVerticalUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            var tmp = result as ExtendDistance;
            if (tmp != null)
            {
                // Only results flagged as vertical distances fill this cell; other distance
                // results and any other result type leave it empty.
                if (tmp.IsVerticalDistance)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(tmp.VerticalDistance.Value);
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
