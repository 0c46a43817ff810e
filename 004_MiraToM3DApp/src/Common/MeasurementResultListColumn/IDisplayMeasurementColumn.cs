/*
 * Describes one result list column: it names itself, says for each measurement mode whether it
 * shows, gives its unit from two calibrations (the second for Z), and formats a result value.
 */
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public interface IDisplayMeasurementColumn
    {
        /// <summary>
        /// カラム名称を返す
        /// </summary>
        string ColumnName { get; }

        /// <summary>
        /// 指定した計測モードに対してこのカラムを表示するか
        /// </summary>
        bool IsVisible(D3MeasurementMode mode);

        /// <summary>
        /// 指定したキャリブレーションでこのカラムの単位を返す
        /// </summary>
        string GetValueUnit(Calibration calib,
            Calibration zCalib);

        /// <summary>
        /// 指定した結果の値を文字列で返す
        /// </summary>
        string GetValueString(IMeasurementResult result);
    }
}
