namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイルチャートの線の種類です。値はその線の太さ (拡大前) で、選択中の線は 2 倍の太さになります。
    /// </summary>
    public enum ProfileChartLineIndex
    {
        /// <summary>通常の線</summary>
        Normal = 1,
        /// <summary>選択中の線 (太線)</summary>
        Highlight = 2,
    }
}
