/*
 * Supplies the result-list column for the AbrasionLoss3 value of ExtendVsiAbrasionLoss results.
 * The column differs from its sibling columns only in its header resource, the property it reads
 * and the unit helper it calls. The unit comes from GetAbrasionLossUnitString, which the other
 * loss columns share, so all loss values are labelled alike.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    public class AbrasionLoss3Column : IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameAbrasionLoss3;
            }
        }

        /// <summary>
        /// Only the Profile measurement mode passes; the chart-mode overload below adds a second
        /// condition.
        /// </summary>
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
            return ExtendVsiAbrasionLoss.GetAbrasionLossUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Other result kinds, and null, give an empty string, so the column can sit in a list
            // that mixes result types without failing.
            if (result is ExtendVsiAbrasionLoss)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendVsiAbrasionLoss)result).AbrasionLoss3.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Hidden in every chart mode except the ValnoTec extension.
        /// </summary>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion
    }
}
