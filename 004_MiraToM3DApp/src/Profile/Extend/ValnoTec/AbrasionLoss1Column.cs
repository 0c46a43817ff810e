using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec {
    /// <summary>
    /// 摩耗痕跡面積１
    /// </summary>
    public class AbrasionLoss1Column : IDisplayProfileColumn, IDisplayMeasurementColumn {
        /// <summary>
        /// 項目名
        /// </summary>
        public string ColumnName { get { return ValnoTecResource.MeasurementItemNameAbrasionLoss1; } }

        /// <summary>
        /// 表示対象かどうか
        /// </summary>
        /// <param name="mode">表示判定時のモード</param>
        /// <returns>表示対象である場合はtrue</returns>
        public bool IsVisible(D3MeasurementMode mode) {
            // In the measurement list the column appears in profile mode only.
            if (mode == D3MeasurementMode.Profile) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 単位の文字列を取得する
        /// </summary>
        /// <param name="calib">計測対象のキャリブレーション</param>
        /// <param name="zCalib">計測対象のＺキャリブレーション</param>
        /// <returns>単位</returns>
        public string GetValueUnit(MiraTo.D3Measurement.Calibration calib, MiraTo.D3Measurement.Calibration zCalib) {
            // The unit depends on both calibrations because it is an area from an XY length times
            // a Z height.
            return ExtendVsiAbrasionLoss.GetAbrasionLossUnitString(calib, zCalib);
        }

        /// <summary>
        /// 測定結果の値から、列に表示する文字列を生成する
        /// </summary>
        /// <param name="result">表示する測定結果</param>
        /// <returns>列に表示する文字列</returns>
        public string GetValueString(MiraTo.D3Measurement.IMeasurementResult result) {
            if (result is ExtendVsiAbrasionLoss) {
                ExtendVsiAbrasionLoss extendAbrasionLossResult = (ExtendVsiAbrasionLoss)result;
                // Only ExtendVsiAbrasionLoss results fill the cell; all other results show an
                // empty cell.
                return MeasurementValueStringMaker.GetMeasurementValueString(extendAbrasionLossResult.AbrasionLoss1.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// プロファイルによる摩耗量モードでのみ表示する
        /// </summary>
        /// <param name="profileChartMode">チャートのモード</param>
        /// <returns>表示対象である場合はtrue</returns>
        public bool IsVisible(M3DUI.Profile.ProfileChartModeIndex profileChartMode) {
            // In the profile chart the column is shown only in the extended-tool mode.
            return profileChartMode == M3DUI.Profile.ProfileChartModeIndex.Extend;
        }
    }
}
