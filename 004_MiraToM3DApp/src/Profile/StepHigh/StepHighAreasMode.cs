namespace MiraTo.M3DApp.Profile.StepHigh
{
    /// <summary>
    /// 段差測定の領域数です。
    /// </summary>
    public enum StepHighAreasMode
    {
        /// <summary>1領域</summary>
        OneArea,
        /// <summary>2領域</summary>
        Areas2,
        /// <summary>3領域</summary>
        Areas3,
    }
}
