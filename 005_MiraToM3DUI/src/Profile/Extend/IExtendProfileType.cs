namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイル種別。各種別は1個のインスタンスで表され、ツールタブページやコマンドセットの
    /// キーになります。
    /// </summary>
    public interface IExtendProfileType
    {
    }
}
