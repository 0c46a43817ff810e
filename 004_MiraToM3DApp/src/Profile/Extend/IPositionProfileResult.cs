using System.Drawing;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// プロファイル上の1点を表す拡張プロファイルの計測結果です（距離計測の端点になります）。
    /// </summary>
    public interface IPositionProfileResult : IExtendProfileResult
    {
        /// <summary>
        /// プロファイル上の位置（チャートの値）。
        /// </summary>
        PointF Position { get; }
    }
}
