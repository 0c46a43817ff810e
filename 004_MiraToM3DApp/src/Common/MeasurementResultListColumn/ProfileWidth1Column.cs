/*
 * Provides the first width column shared by profile and width results. A ProfileResult shows its
 * own width, or the width of its comparison result when one exists, and a WidthResult shows its
 * first width. The unit text comes from ProfileResult for both types. The column appears in
 * profile measurement and in the basic and width chart modes.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 輪郭幅１名称項目（輪郭幅１共通）
    /// </summary>
    public class ProfileWidth1Column : IDisplayProfileColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.ProfileWidth1; }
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
            return ProfileResult.GetWidthUnitString(calib, zCalib);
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
                var profileResult = result as ProfileResult;
                // Without a comparison result, the profile's own width is shown. With one, the
                // comparison result's width takes its place in the same column.
                if (profileResult.ComparisonResult == null)
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(profileResult.Width.Value);
                }
                else
                {
                    return MeasurementValueStringMaker.GetMeasurementValueString(profileResult.ComparisonResult.Width.Value);
                }
            }
            // This check is only reached when the result is not a ProfileResult.
            if (result is WidthResult)
            {
                // A WidthResult shows its first width here; its second width is shown by
                // ProfileWidth2Column.
                return MeasurementValueStringMaker.GetMeasurementValueString(((WidthResult)result).Width1.Value);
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
            // The column is visible in the basic and width chart modes.
            if (profileChartMode == ProfileChartModeIndex.Basic
                || profileChartMode == ProfileChartModeIndex.Width
                || profileChartMode == ProfileChartModeIndex.Width)
            {
                return true;
            }
            return false;
        }
    }
}
