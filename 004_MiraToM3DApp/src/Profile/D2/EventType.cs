namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// プロファイル線操作のイベントの種類です。
    /// </summary>
    public enum EventType
    {
        /// <summary>操作開始</summary>
        Start,
        /// <summary>移動中</summary>
        Moved,
        /// <summary>確定</summary>
        Fixed,
    }
}
