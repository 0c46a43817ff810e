/*
 * Describes the radius column of the profile measurement result list: its name, the unit text
 * built from the two calibrations, and the value string for a result. The column appears only in
 * profile measurement, and within it only in the radius and extended chart modes. Results of any
 * type other than the two handled give an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Radius;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 輪郭測定で表示される円半径項目
    /// </summary>
    public class ProfileRadiusColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.Radius; }
        }

        /// <summary>
        /// 指定した測定種別の測定で表示するか否かを返します。
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            if (mode == D3MeasurementMode.Profile)
            {
                return true;
            }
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
            // The unit text comes from RadiusResult even when the value shown is an ExtendCircle's
            // radius.
            return RadiusResult.GetUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            // ExtendCircle is tested before RadiusResult. Each type supplies its own Radius value
            // to the shared formatter.
            if (result is ExtendCircle)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendCircle)result).Radius.Value);
            }
            if (result is RadiusResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((RadiusResult)result).Radius.Value);
            }

            // Every other result type leaves the cell blank.
            return string.Empty;
        }

        /// <summary>
        /// 輪郭測定チャートモードで表示するか否かを返します。
        /// </summary>
        /// <param name="profileChartMode">輪郭測定チャートモード</param>
        /// <returns>輪郭測定チャートモードで表示するか否か</returns>
        public bool IsVisible(MiraTo.M3DUI.Profile.ProfileChartModeIndex profileChartMode)
        {
            // Both the radius chart mode and the extended chart mode show this column; every other
            // chart mode hides it.
            if (profileChartMode == M3DUI.Profile.ProfileChartModeIndex.Radius
                || profileChartMode == M3DUI.Profile.ProfileChartModeIndex.Extend)
            {
                return true;
            }
            return false;
        }
    }
}
