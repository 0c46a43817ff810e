namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// プロファイルフィルタのパラメータを表します。
    /// </summary>
    public interface IProfileFilterParameter
    {
    }
}
