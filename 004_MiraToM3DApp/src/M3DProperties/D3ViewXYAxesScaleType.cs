namespace MiraTo.M3DApp.M3DProperties
{
    #region 3D表示の縦横座標設定情報
    /// <summary>
    /// 3D表示の縦横座標システムタイプ
    /// 
    /// </summary>
    public enum D3ViewXYAxesScaleType
    {
        /// <summary>
        /// 左下を「0」とし、右上へ行くほど数値が大きくなる座標定義
        /// </summary>
        BottomLeft = 0,
        /// <summary>
        /// 画像座標系の定義通り、左下を「0」とし、左上へ行くほど数値が大きくなる座標定義
        /// </summary>
        WithImageCoordinate,
    };
    #endregion
}
