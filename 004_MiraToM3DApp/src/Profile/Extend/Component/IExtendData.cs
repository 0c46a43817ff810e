using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// 拡張プロファイルで扱う二次データ（断面線、円など）です。
    /// </summary>
    public interface IExtendData
    {
        /// <summary>Xの単位</summary>
        CalibrationUnit XUnit { get; }

        /// <summary>Yの単位</summary>
        CalibrationUnit YUnit { get; }

        /// <summary>
        /// 単位を変換する。
        /// </summary>
        void ConvertUnit(CalibrationUnit xUnit, CalibrationUnit yUnit);

        /// <summary>
        /// 複製する。
        /// </summary>
        IExtendData Clone();
    }
}
