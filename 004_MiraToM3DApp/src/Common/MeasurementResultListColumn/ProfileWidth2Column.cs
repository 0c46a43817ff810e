/*
 * Provides the second width column, filled only from WidthResult's Width2. The unit text is the
 * ProfileResult width unit, the same one ProfileWidth1Column uses. The column appears in profile
 * measurement and only in the width chart mode.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 輪郭幅２名称項目(輪郭分離項目)
    /// </summary>
    public class ProfileWidth2Column : IDisplayProfileColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.ProfileWidth2; }
        }

        /// <summary>
        /// 指定した測定種別の測定で表示するか否かを返します。
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            if (mode == D3MeasurementMode.Profile) return true;
            return false;
        }

        /// <summary>
        /// 単位文字列を取得します。
        /// </summary>
        /// <param name="calib">校正</param>
        /// <param name="zCalib">Z軸方向校正</param>
        /// <returns>測定単位付加情報（校正情報から作成した単位文字列）</returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return MiraTo.D3Measurement.Profile.ProfileResult.GetWidthUnitString(calib, zCalib);
        }
        /// <summary>
        /// Only a WidthResult carries a second width, so a ProfileResult, like any other type,
        /// gives an empty cell.
        /// </summary>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is WidthResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((WidthResult)result).Width2.Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// 輪郭測定チャートモードで表示するか否かを返します。
        /// </summary>
        /// <param name="profileChartMode">輪郭測定チャートモード</param>
        /// <returns>輪郭測定チャートモードで表示するか否か</returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            // The column is hidden in every chart mode except Width.
            return profileChartMode == ProfileChartModeIndex.Width;
        }
    }
}
