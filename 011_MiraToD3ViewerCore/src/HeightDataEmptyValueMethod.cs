namespace MiraTo.D3Viewer.Core
{
    /// <summary>高さ未確定点の値計算方法</summary>
    public enum HeightDataEmptyValueMethod
    {
        /// <summary>補間</summary>
        /// <remarks>ファイル保存時は意味が無い。矩形指定などで指定点内に未確定点がある場合は、この方法で表示されない場合もあり得る。</remarks>
        Interpolated,

        /// <summary> 最小値</summary>
        LowestValue,

        /// <summary>手動設定</summary>
        /// <remarks>キャリブレーション計算の場合、一時的に最小値を算出するため、手動設定とは関係ない。</remarks>
        ManualValue
    }
}
