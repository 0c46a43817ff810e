/*
 * Gives the slope column of the profile result list, filled from the fitted line of an ExtendLine
 * result. The column appears in profile measurement and only in the extended chart mode, and its
 * unit text comes from ExtendLine. Any other result type leaves the cell empty.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 傾斜項目
    /// </summary>
    public class ProfileSlopeColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.Slope; }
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
            // The slope unit depends on both the plane calibration and the Z calibration passed
            // in.
            return ExtendLine.GetSlopeUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendLine)
            {
                // Slope is read from the line's function object Func and formatted as it stands,
                // without the .Value step the other columns use.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendLine)result).Func.Slope);
            }

            return string.Empty;
        }

        /// <summary>
        /// 輪郭測定チャートモードで表示するか否かを返します。
        /// </summary>
        /// <param name="profileChartMode">輪郭測定チャートモード</param>
        /// <returns>輪郭測定チャートモードで表示するか否か</returns>
        public bool IsVisible(MiraTo.M3DUI.Profile.ProfileChartModeIndex profileChartMode)
        {
            // The column is hidden in every chart mode except Extend.
            return profileChartMode == M3DUI.Profile.ProfileChartModeIndex.Extend;
        }
    }
}
