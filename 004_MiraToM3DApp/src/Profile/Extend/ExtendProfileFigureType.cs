namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルの編集中の図形の種類です。
    /// </summary>
    public enum ExtendProfileFigureType
    {
        /// <summary>未定義</summary>
        Undefined,
        /// <summary>点</summary>
        Point,
        /// <summary>線</summary>
        Line,
        /// <summary>円</summary>
        Circle,
        /// <summary>ラベル</summary>
        Label,
    }
}
