/*
 * Supplies one result-list column that shows the Abrasion value of ExtendVsiAbrasionLoss results.
 * Its unit text comes from that type's GetAbrasionUnitString. The column is offered only when the
 * measurement mode is Profile and the chart mode is Extend.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    public class AbrasionColumn : IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameAbrasion;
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
        /// Unlike the loss columns, the unit comes from GetAbrasionUnitString rather than
        /// GetAbrasionLossUnitString, since this column shows the abrasion value itself.
        /// </summary>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return ExtendVsiAbrasionLoss.GetAbrasionUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // A result of any other type, and null, fails the is test and gets an empty cell
            // instead of an exception.
            if (result is ExtendVsiAbrasionLoss)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendVsiAbrasionLoss)result).Abrasion.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// The host needs this check and the measurement-mode overload above to pass before the
        /// column is shown.
        /// </summary>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion
    }
}
