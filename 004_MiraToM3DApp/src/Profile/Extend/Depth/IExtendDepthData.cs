using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.Component;

namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    /// <summary>
    /// 深さ計測の基準とする二次データです。
    /// </summary>
    internal interface IExtendDepthData : IExtendData
    {
        /// <summary>
        /// このデータを基準に、プロファイルの深さを計測する。
        /// </summary>
        /// <param name="profile">計測するプロファイル</param>
        /// <returns>深さの計測結果</returns>
        ExtendDepth[] MeasureDepth(ProfileResult profile);
    }
}
