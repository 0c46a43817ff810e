using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 高さデータを 8bit 値に変換する場合の補正方式を指定します。
    /// </summary>
    public enum VsiLostDataDealings : int
    {
        /// <summary>
        /// 中央補正
        /// </summary>
        Median = 0,

        /// <summary>
        /// 固定値による補正
        /// </summary>
        SpecifiedValue
    }

    /// <summary>
    /// 高さデータから 8bit 値に変換する為のパラメータを示します
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsiHeightDataToImageDataParameter
    {
        /// <summary>
        /// 補正方式
        /// </summary>
        public VsiLostDataDealings LostDataDealing;

        /// <summary>
        /// 補正方式が LostDataDealings.SpecifiedValue の時の 8Bit の固定値
        /// </summary>
        public double OptionalValue;
    };
}
