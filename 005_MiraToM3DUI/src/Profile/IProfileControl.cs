namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイル計測のパレット。パレットセット（IPaletteSet）が公開する型です。
    /// </summary>
    public interface IProfileControl
    {
    }
}
