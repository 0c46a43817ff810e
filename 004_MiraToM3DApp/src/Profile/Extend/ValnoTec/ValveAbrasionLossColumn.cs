/*
 * Supplies the result-list column for the AbrasionLoss value of ExtendValveAbrasionLoss results.
 * Both the unit helper and the value come from the valve result type, while the visibility rules
 * match the VSI columns: Profile measurement mode and Extend chart mode. Cells for VSI results
 * stay empty, just as VSI columns leave valve results empty, so both sets of columns can share one
 * list.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    public class ValveAbrasionLossColumn : IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameValveAbrasionLoss;
            }
        }

        /// <summary>
        /// Only the Profile mode passes; the chart-mode overload below must also pass before the
        /// column appears.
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
            // The unit comes from ExtendValveAbrasionLoss.GetAbrasionUnitString, not from the VSI
            // helper the other columns call.
            return ExtendValveAbrasionLoss.GetAbrasionUnitString(calib, zCalib);
        }

        /// <summary>
        /// The type test is against the valve result type, unlike the other ValnoTec columns.
        /// </summary>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendValveAbrasionLoss)
            {
                // The value is read only after the type test succeeds. An ExtendVsiAbrasionLoss
                // result or null returns the empty string below.
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendValveAbrasionLoss)result).AbrasionLoss.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Shares the ValnoTec chart mode with the VSI columns.
        /// </summary>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion
    }
}
