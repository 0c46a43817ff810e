namespace MiraTo.Camera
{
    /// <summary>
    /// カメラ機能ID
    /// </summary>
    public enum VsCameraFunctionIDs
    {
        /// <summary>
        /// オートホワイトバランス
        /// </summary>
        AutoWhiteBalance = 1,
        /// <summary>
        /// オート露光
        /// </summary>
        AutoExposure = 2
    }
}
