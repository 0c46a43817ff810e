namespace MiraTo.M3DApp.M3DProperties
{
    /// <summary>
    /// 起動時のデフォルトのクリッピング設定
    /// </summary>
    public enum D3ViewDefaultZClipping
    {
        None = 0,           //!< クリッピングをしない
        /// <summary>
        /// Has the implicit value 1.
        /// </summary>
        MaxMinClipping,      //!< Max,Minでクリップする
    }
}
