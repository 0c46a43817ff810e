namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 平行プロファイル線の操作対象です。
    /// </summary>
    public enum ParallelOperationMode
    {
        /// <summary>操作なし</summary>
        None,
        /// <summary>基準線</summary>
        BaseLine,
        /// <summary>測定線</summary>
        MeasureLine,
        /// <summary>予備線</summary>
        ReserveLine,
    }
}
