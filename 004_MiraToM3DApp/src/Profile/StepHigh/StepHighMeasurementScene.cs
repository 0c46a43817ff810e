namespace MiraTo.M3DApp.Profile.StepHigh
{
    /// <summary>
    /// 段差計測で次に指定する領域です（領域数と指定済みの領域の数で決まります）。
    /// </summary>
    public enum StepHighMeasurementScene
    {
        /// <summary>2領域：基準領域</summary>
        Areas2Base,
        /// <summary>2領域：計測領域</summary>
        Areas2Measure,
        /// <summary>3領域：1つ目の基準領域</summary>
        Areas3Base1,
        /// <summary>3領域：計測領域</summary>
        Areas3Measure,
        /// <summary>3領域：2つ目の基準領域</summary>
        Areas3Base2,
        /// <summary>全ての領域を指定済み</summary>
        Measured,
    }
}
