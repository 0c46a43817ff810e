namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の照明設定のパレット。パレットセット（IPaletteSet）が公開する型です。
    /// </summary>
    public interface ILightingControl
    {
    }
}
