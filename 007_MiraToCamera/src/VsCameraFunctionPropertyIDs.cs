namespace MiraTo.Camera
{
    /// <summary>
    /// カメラ機能関連プロパティID
    /// </summary>
    public enum VsCameraFunctionPropertyIDs
    {
        /// <summary>
        /// 見え方プロパティ
        /// </summary>
        IsModifyView = 1,
        /// <summary>
        /// オート露光値取得プロパティID
        /// </summary>
        IsGetAutoExposureValue = 2,
        /// <summary>
        /// 解像度一致プロパティID
        /// </summary>
        IsSameResolutions = 3,
        /// <summary>
        /// オートホワイトバランス有効領域プロパティ
        /// </summary>
        AreaAutoWhiteBalance = 4,
        /// <summary>
        /// ワンショット待機時間プロパティ
        /// </summary>
        OneShotWaitExposureTime = 5,
        /// <summary>
        /// ハレーション除去プロパティ
        /// </summary>
        RemovalOfHalationProperty = 6,
        /// <summary>
        /// ライブ動作可能プロパティ
        /// </summary>
        PossibleToLive = 7,
        /// <summary>
        /// カメラ設定可能プロパティID
        /// </summary>
        PossibleToSettingCamera = 8,
        /// <summary>
        /// フォーマット可能プロパティ
        /// </summary>
        PossibleToSettingFormat = 9,
        /// <summary>
        /// オート露光値設定プロパティID
        /// </summary>
        IsSetAutoExposureValue = 10,
        /// <summary>
        /// カメラ現在動作(取得)プロパティ #8534
        /// </summary>
        IsThreadSafeCamera = 11
    }
}
