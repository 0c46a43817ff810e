using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// 簡易プロファイルの測定で使う定義です。
    /// </summary>
    internal static class Define
    {
        /// <summary>
        /// 図形の X 座標の単位。断面データ（<see cref="MiraTo.D3Measurement.SimpleProfile.SectionDataNm"/>）と同じ nm です。
        /// </summary>
        public const CalibrationUnit DefaultXUnit = CalibrationUnit.Nanometer;
    }
}
