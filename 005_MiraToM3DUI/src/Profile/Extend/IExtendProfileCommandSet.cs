namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイル種別ごとのコマンドセット。種別をキーにExtendProfileCommandSetへ登録されます。
    /// </summary>
    public interface IExtendProfileCommandSet
    {
    }
}
