using System.ComponentModel;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// アプリケーションのスケールモードを示す列挙型です。
    /// </summary>
    public enum ApplicationScaleMode
    {
        /// <summary>
        /// アプリケーションのスケールモードを自動に設定します。
        /// </summary>
        [Description("自動")]
        Auto,
        /// <summary>
        /// アプリケーションのスケールモードを手動に設定します。
        /// </summary>
        [Description("手動")]
        Manual
    }
}
