namespace MiraTo.Focus
{
    /// <summary>
    /// 表示言語
    /// </summary>
    public enum VsfLanguageTypes
    {
        /// <summary>
        /// Values are the ordinals 0, 1 and 2 and must follow the native order. Inserting a member
        /// shifts every later value.
        /// </summary>
        English,    // 英語
        Japanese,   // 日本語
        VsfLanguageKorea,   //韓国語
    }

    /// <summary>
    /// エラー原因
    /// </summary>
    public enum VsfErrorCauses
    {
        /// <summary>
        /// CauseNone is 0, the default of the enum, and means success.
        /// </summary>
        CauseNone,  // 成功
        CauseHasp,  // HASPエラー
    }

    /// <summary>
    /// 顕微鏡タイプ
    /// </summary>
    public enum VsfScopeType
    {
        Nomal,      // 通常
        Entity,     // 実体
        Confocal,   // コンフォーカル
        Fluorescence,   //    蛍光観察
    }

    /// <summary>
    /// ２次元選択焦点合成 焦点合成モード
    /// </summary>
    public enum Vsf2DSelectionFocusCompositionMode
    {
        Fine,   // より細かい
        Normal,     // 普通
        Smooth, // より滑らか
        Manual, // 手動
    }

    /// <summary>
    /// 処理結果
    /// </summary>
    public enum VsfResult : int
    {
        /// <summary>
        /// Success is 1, not 0, and every failure is negative. Compare with OK rather than testing
        /// for zero.
        /// </summary>
        OK = 0x0001,    // 正常に終了した
        InvalidParameter = -0x0001,     // パラメータが不正
        FailAlloc = -0x0002,    // 失敗
        FileAccessViolation = -0x0003,  //ファイルアクセスエラー
    }

    /// <summary>
    /// 検出方法
    /// </summary>
    public enum VsfMatchingDetectType
    {
        Auto,   // 自動
        Manual, // 手動
    }

    /// <summary>
    /// 対象位置
    /// </summary>
    public enum VsfMatchingPositionType
    {
        Top,    // 上面
        Middle, // 中心
        Bottom, // 下面
    }

    /// <summary>
    /// ３次元セーフ焦点合成の対象平面タイプ。
    /// </summary>
    public enum VsfPlaneType
    {
        Bottom, // 下面
        Top,    // 上面
        Other,  // その他
    }

    /// <summary>
    /// 高さノイズカットの方法
    /// </summary>
    public enum VsfFilterHeightNoiseCutMethods
    {
        /// <summary>
        /// The members keep the ordinals 0 to 3, with Invalid as 3. Their order is part of the
        /// native contract.
        /// </summary>
        Envir,  // Ｎ近傍
        Low,    // 下限
        Up, // 上限
        Invalid,    // 無効
    }


    /// <summary>
    /// 処理の対象とする焦点合成の方法（２次元選択焦点合成、３次元セーフ焦点合成）を指定します。
    /// </summary>
    public enum VsfAlgorithmType
    {
        D2Selection,    // ２次元選択焦点合成
        D3Safe, //  ３次元セーフ焦点合成
    }

    /// <summary>
    /// 処理の速度
    /// </summary>
    public enum VsfSpeed
    {
        Low,    // 低速
        Middle, // 中速
        High,   // 高速
    }

    /// <summary>
    /// 自動位置合わせの候補数
    /// </summary>
    public enum VsfAreaNo
    {
        TwoPoint,   // ２点
        ThreePoint, // ３点
        FourPoint,  // ４点
    }

    /// <summary>
    /// 窪み箇所の採用方法
    /// </summary>
    public enum VsfAdoptionPeakPositions
    {
        Normal, // 上
        Top,    // 上の一番

    }

    /// <summary>
    /// 高さ画像の取得方法
    /// </summary>
    public enum VsfHeightImageTreatings
    {
        /// <summary>
        /// NotAquire is 0, so a zero-initialised result parameter asks for no height image.
        /// </summary>
        NotAquire,  // 取得しない
        Aquire8bit, // 取得する ８ビット
        Aquire16bit,    // 取得する １６ビット
        Aquire8bitByPosFile,    // 高さファイルから取得する 8ビット
        Aquire16bitByPosFile,   // 高さファイルから取得する 16ビット
    }
}
