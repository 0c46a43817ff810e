/*
 * Describes the surface area column of the measurement result list, filled from GeometryResult's
 * SurfaceArea and using GeometryResult's surface unit text. Only geometry measurement shows it,
 * and any other result type gives an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 表面積項目
    /// </summary>
    public class SurfaceAreaColumn : IDisplayMeasurementColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.GeometrySurfaceArea; }
        }

        /// <summary>
        /// 指定した測定種別の測定で表示するか否かを返します。
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            if (mode == D3MeasurementMode.Geometry) return true;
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
            // The surface unit is built from the plane calibration and the Z calibration together.
            return GeometryResult.GetSurfaceUnitString(calib, zCalib);
        }

        /// <summary>
        /// この項目が持つ測定結果の概略値文字列を出力します。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果文字列</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is GeometryResult)
            {
                // SurfaceArea holds its number in Value, and that number goes to the shared
                // formatter.
                return MeasurementValueStringMaker.GetMeasurementValueString(((GeometryResult)result).SurfaceArea.Value);
            }

            return string.Empty;
        }
    }
}
