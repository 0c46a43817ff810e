/*
 * Supplies the Rz roughness column of the profile result list: its name, unit text from
 * ProfileResult, and the formatted Rz value. The column appears in profile measurement and only in
 * the basic chart mode. A value is given only for a ProfileResult that has no comparison profile
 * and a non-empty Rz; anything else yields an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 輪郭[Rz]項目
    /// </summary>
    public class ProfileRoughnessRzColumn : IDisplayRoughnessColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.ProfileRoughnessRz; }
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
            return ProfileResult.GetRoughnessRzUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ProfileResult)
            {
                var profileResult = (ProfileResult)result;
                // Rz is left blank when a comparison profile is set and when RoughnessRz reports
                // empty, so Value is never read from an empty measurement.
                if (profileResult.ComparisonProfile == null && !profileResult.RoughnessRz.IsEmpty)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(profileResult.RoughnessRz.Value);
                }
            }

            // Non-profile results and both blank cases above end here with an empty string.
            return string.Empty;
        }

        /// <summary>
        /// 輪郭測定チャートモードで表示するか否かを返します。
        /// </summary>
        /// <param name="profileChartMode">輪郭測定チャートモード</param>
        /// <returns>輪郭測定チャートモードで表示するか否か</returns>
        public bool IsVisible(MiraTo.M3DUI.Profile.ProfileChartModeIndex profileChartMode)
        {
            // The column is hidden in every chart mode except Basic.
            return profileChartMode == M3DUI.Profile.ProfileChartModeIndex.Basic;
        }
    }
}
