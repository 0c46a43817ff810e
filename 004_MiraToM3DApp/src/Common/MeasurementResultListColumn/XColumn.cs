using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// X項目
    /// </summary>
    public class XColumn : IDisplayMeasurementColumn
    {
        /// <summary>
        /// 項目名を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return MeasurementItemNames.PointHeightX; }
        }

        /// <summary>
        /// 指定した測定種別の測定で表示するか否かを返します。
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            // This is the only column here that is also shown in plain point-height mode, together
            // with the extended point-height, profile and geometry modes.
            if (mode == D3MeasurementMode.PointHeight ||
            mode == D3MeasurementMode.RelativePoint ||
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
            // This column defines no GetValueString; it supplies the name, the visibility and the
            // location unit, which it shares with YColumn.
            return PointHeightResult.GetLocationUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Point-height results and the extended point results that measure one point (relative
            // point, line intersection) fill this cell; circle centres have their own columns.
            if (result is PointHeightResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((PointHeightResult)result).LocationX.Value);
            }
            else if (result is RelativePointResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((RelativePointResult)result).Point.LocationX.Value);
            }
            else if (result is LineIntersectionResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((LineIntersectionResult)result).Intersection.LocationX.Value);
            }
            return string.Empty;
        }
    }
}
