/*
 * Supplies the result-list column for the AbrasionLossAverage value of ExtendVsiAbrasionLoss
 * results. Its unit comes from GetAbrasionLossUnitString, the same helper the AbrasionLoss2 and
 * AbrasionLoss3 columns use. The column is offered in the Profile measurement mode together with
 * the Extend chart mode.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    public class AbrasionLossAverageColumn : IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameAbrasionLossAverage;
            }
        }

        /// <summary>
        /// Returns true for the Profile mode only; every other D3MeasurementMode value hides the
        /// column.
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
            // The value is read only after the type test passes. For a valve result or null, the
            // cell stays empty.
            if (result is ExtendVsiAbrasionLoss)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendVsiAbrasionLoss)result).AbrasionLossAverage.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Visible only while the chart runs in the ValnoTec extension mode.
        /// </summary>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion

    }
}
