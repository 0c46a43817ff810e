/*
 * Supplies the result-list column for the OriginAbrasion value of ExtendVsiAbrasionLoss results.
 * It is shown in the Profile measurement mode together with the Extend chart mode. Unlike its
 * sibling columns, it takes its unit straight from the lateral calibration.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    public class OriginAbrasionColumn : IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameOriginAbrasion;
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
            // Uses calib.UnitString directly and ignores zCalib, unlike the columns that ask
            // ExtendVsiAbrasionLoss for the unit.
            return calib.UnitString;
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Any other result type, and null, leaves the cell empty.
            if (result is ExtendVsiAbrasionLoss)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendVsiAbrasionLoss)result).OriginAbrasion.Value);
            }
            return string.Empty;
        }

        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion
    }
}
