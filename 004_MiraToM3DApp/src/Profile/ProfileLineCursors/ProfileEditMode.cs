namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル線の編集方向の拘束です。
    /// </summary>
    public enum ProfileEditMode
    {
        /// <summary>自由</summary>
        Free,
        /// <summary>水平</summary>
        Horizontal,
        /// <summary>垂直</summary>
        Vertical,
    }
}
