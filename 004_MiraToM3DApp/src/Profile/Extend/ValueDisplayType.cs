namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 角度の表示単位です（設定の角度表示コンボボックスの並び順）。
    /// </summary>
    public enum ValueDisplayType
    {
        /// <summary>度</summary>
        Degree,
        /// <summary>ラジアン</summary>
        Rad,
    }
}
