namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 交点計測の対象になる線（直線、円）の拡張プロファイルの計測結果です。
    /// </summary>
    public interface ILineProfileResult : IExtendProfileResult
    {
    }
}
