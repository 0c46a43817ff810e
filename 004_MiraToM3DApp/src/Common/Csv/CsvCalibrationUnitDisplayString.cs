/*
 * Maps each calibration unit enum value to the unit label written into CSV output, implementing
 * the display-string and cloning interfaces; the class holds no state.
 */
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Csv
{
    /// <summary>
    /// 内部単位を CSV保存時の表示単位に変換する。
    /// </summary>
    public class CsvCalibrationUnitDisplayString : ICalibrationUnitDisplayString, System.ICloneable
    {
        #region ICloneable メンバ

        /// <summary>
        /// オブジェクトのコピーを作成します。
        /// </summary>
        /// <returns>コピーを実施して作成したオブジェクト</returns>
        public object Clone()
        {
            // The object has no fields, so a fresh instance is an equivalent copy.
            return new CsvCalibrationUnitDisplayString();
        }

        #endregion

        #region ICalibrationUnitDisplayString メンバ

        /// <summary>
        /// 指定した座標単位の表示用文字列を取得します。
        /// </summary>
        /// <param name="unit">座標単位</param>
        /// <returns>表示用文字列</returns>
        public string GetDisplayString(D3ViewerCalibrationUnit unit)
        {
            // Stays empty for any unit value not listed below, so callers get an empty label
            // rather than an exception.
            var ret = string.Empty;
            switch (unit)
            {
                case D3ViewerCalibrationUnit.pixel:
                    ret = "pixel"; break;
                case D3ViewerCalibrationUnit.nm:
                    ret = "nm"; break;
                case D3ViewerCalibrationUnit.um:
                    // Micro units use the Greek mu character, e.g. um becomes μm and uinch becomes
                    // μin, so these labels are not plain ASCII.
                    ret = "μm"; break;
                case D3ViewerCalibrationUnit.mil:
                    ret = "mil"; break;
                case D3ViewerCalibrationUnit.mm:
                    ret = "mm"; break;
                case D3ViewerCalibrationUnit.cm:
                    ret = "cm"; break;
                case D3ViewerCalibrationUnit.inch:
                    ret = "inch"; break;
                case D3ViewerCalibrationUnit.uinch:
                    ret = "μin"; break;
            }

            return ret;
        }
        #endregion
    }
}
