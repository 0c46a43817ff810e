namespace MiraTo.Camera
{
    /// <summary>
    /// キャプチャ結果
    /// </summary>
    public enum VsCaptureResults
    {
        /// <summary>
        /// 失敗
        /// </summary>
        Failure = 0,
        /// <summary>
        /// 正常終了
        /// </summary>
        Success,
        /// <summary>
        /// 更新なし
        /// </summary>
        NotRenewal
    }
}
