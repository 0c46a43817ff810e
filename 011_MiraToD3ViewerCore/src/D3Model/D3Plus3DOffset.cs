namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>基準位置のオフセット方法</summary>
    public enum D3Plus3DOffset
    {
        /// <summary>オフセットなし</summary>
        None = 0,
        /// <summary>上へオフセット</summary>
        Top = 1,
        /// <summary>下へオフセット</summary>
        Bottom = 2
    }
}
