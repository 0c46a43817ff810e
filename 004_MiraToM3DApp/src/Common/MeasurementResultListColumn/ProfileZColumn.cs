/*
 * Gives the Z column of the profile result list for intersection and peak results, taking the Y
 * component of each result's Position. The unit text comes from ExtendPeak's Z unit string, which
 * is separate from the X/Y one. Other results leave the cell empty. The column appears in profile
 * measurement and only in the extended chart mode.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Intersection;
using MiraTo.M3DApp.Profile.Extend.Peak;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// Z項目
    /// </summary>
    public class ProfileZColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.Z; }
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
            return ExtendPeak.GetZValueUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendIntersection)
            {
                // For an intersection, the Y component of Position fills this Z column.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendIntersection)result).Position.Y);
            }
            if (result is ExtendPeak)
            {
                // A peak also shows Position.Y here, whereas the X and Y columns use its image
                // coordinates XOnImage and YOnImage.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendPeak)result).Position.Y);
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
