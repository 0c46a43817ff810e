namespace MiraTo.D3Viewer.Core
{
    /// <summary>投影モード</summary>
    public enum ColorGuideStyle
    {
        /// <summary>D3式</summary>
        D3,
        /// <summary>D2式</summary>
        D2,
        /// <summary>表示しない</summary>
        None
    }
}
