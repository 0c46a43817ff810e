/*
 * Describes the relative position X column of the measurement result list, filled only from
 * RelativePointResult, with unit text from the same type. The column is shown in relative point,
 * profile and geometry measurement. Any other result type gives an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 相対位置X項目
    /// </summary>
    public class RelativePositionXColumn : IDisplayMeasurementColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.RelativePositionX; }
        }

        /// <summary>
        /// 指定した測定種別の測定で表示するか否かを返します。
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            if (mode == D3MeasurementMode.RelativePoint ||
                mode == D3MeasurementMode.Profile ||
                mode == D3MeasurementMode.Geometry) return true;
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
            // The unit text is built from both the plane calibration and the Z calibration.
            return RelativePointResult.GetRelativePositionXUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is RelativePointResult)
            {
                // RelativePositionX is formatted as it stands, without the .Value step that the
                // radius or volume columns use.
                return MeasurementValueStringMaker.GetMeasurementValueString(((RelativePointResult)result).RelativePositionX);
            }

            return string.Empty;
        }
    }
}
