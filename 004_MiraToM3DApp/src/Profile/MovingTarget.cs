namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル線のうち移動中の部分です。
    /// </summary>
    public enum MovingTarget
    {
        /// <summary>なし</summary>
        None,
        /// <summary>始点</summary>
        Start,
        /// <summary>終点</summary>
        End,
        /// <summary>線全体</summary>
        Line,
    }
}
