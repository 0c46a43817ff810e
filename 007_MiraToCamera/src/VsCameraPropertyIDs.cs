namespace MiraTo.Camera
{
    /// <summary>
    /// カメラ毎プロパティID
    /// </summary>
    public enum VsCameraPropertyIDs
    {
        /// <summary>
        /// 露光
        /// </summary>
        Exposure = 1,
        /// <summary>
        /// ナビゲーションガイド有
        /// </summary>
        Remote = 2,
        /// <summary>
        /// ゲイン
        /// </summary>
        Gain = 3,

        /// <summary>
        /// オート露光
        /// </summary>
        AutoExposure = 4,
        /// <summary>
        /// Every member has an explicit number, so inserting a member here cannot shift the others;
        /// changing a number changes the integer any caller stores or compares.
        /// </summary>
        EnabledResolutionButton = 5,
        /// <summary>
        /// 6 sits between AutoExposure 4 and Brightness 7; new IDs go after AutoRemoteOffAtQuit 21
        /// to keep numbers unique.
        /// </summary>
        CaptureMessageID = 6,
        /// <summary>
        /// 明るさ
        /// </summary>
        Brightness = 7,

        /// <summary>
        /// オート明るさ
        /// </summary>
        AutoBrightness = 8,

        /// <summary>
        /// WhiteBlanceBGain 9 and WhiteBlanceRGain 10 sit just before AutoWhiteBlance 11 and keep
        /// the spelling used by the other white-balance members.
        /// </summary>
        WhiteBlanceBGain = 9,

        WhiteBlanceRGain = 10,

        /// <summary>
        /// オートホワイトバランス
        /// </summary>
        AutoWhiteBlance = 11,

        /// <summary>
        /// オートゲイン
        /// #3218対応
        /// </summary>
        AutoGain = 12,

        /// <summary>
        /// オートゲイン値
        /// #3218対応
        /// </summary>
        AutoExposureLevel = 13,

        /// <summary>
        /// KH1300の現在モード
        /// </summary>
        CurrentMemoryKH1300 = 14,

        /// <summary>
        /// 上下反転
        /// 9833対応
        /// </summary>
        FlipTopBottom = 15,

        /// <summary>
        /// 左右反転
        /// 9833対応
        /// </summary>
        FlipLeftRight = 16,

        /// <summary>
        /// 露光値
        /// HDMIディジタルカメラ対応
        /// </summary>
        ExposureValue = 17,

        /// <summary>
        /// 最大露光値
        /// HDMIディジタルカメラ対応
        /// </summary>
        MaxExposureValue = 18,

        /// <summary>
        /// 長時間露光
        /// #9483対応
        /// </summary>
        LongExposure = 19,

        /// <summary>
        /// ワンショット待機時間
        /// HDMIディジタルカメラ対応
        /// </summary>
        OneShotWaitExposureTime = 20,

        /// <summary>
        /// 終了時リモートオートオフ
        /// </summary>
        AutoRemoteOffAtQuit = 21,

    }
}
