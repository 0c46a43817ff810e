using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    /// <summary>
    /// List column for the second wear-loss value of a ring-face (VSI) result; shown only in
    /// profile mode with the ValnoTec chart mode.
    /// </summary>
    public class AbrasionLoss2Column: IDisplayProfileColumn
    {
        #region IDisplayProfileColumn メンバ
        public string ColumnName
        {
            get
            {
                return ValnoTecResource.MeasurementItemNameAbrasionLoss2;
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
            return ExtendVsiAbrasionLoss.GetAbrasionLossUnitString(calib, zCalib);
        }

        /// <summary>
        /// Results of any other type give an empty cell, so the column can sit in a list mixing
        /// result kinds.
        /// </summary>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendVsiAbrasionLoss)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((ExtendVsiAbrasionLoss)result).AbrasionLoss2.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Both IsVisible overloads must hold for the column to appear: profile measurement mode
        /// and the ValnoTec chart mode.
        /// </summary>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }

        #endregion
    }
}
