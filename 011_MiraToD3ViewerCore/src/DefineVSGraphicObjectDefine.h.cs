namespace MiraTo.D3Viewer.Core
{
    /// <summary>移動モード</summary>
    enum DragMode
    {
        /// <summary>なし</summary>
        None,
        /// <summary>移動</summary>
        Move,
        /// <summary>左上サイズ変更</summary>
        SizeTopLeft,
        /// <summary>左下サイズ変更</summary>
        SizeBottomLeft,
        /// <summary>右上サイズ変更</summary>
        SizeTopRight,
        /// <summary>右下サイズ変更</summary>
        SizeBottomRight,
        /// <summary>左辺サイズ変更</summary>
        SizeLeft,
        /// <summary>上辺サイズ変更</summary>
        SizeTop,
        /// <summary>右辺サイズ変更</summary>
        SizeRight,
        /// <summary>下辺サイズ変更</summary>
        SizeBottom
    }
}
