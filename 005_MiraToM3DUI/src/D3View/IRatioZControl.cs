namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の高さ倍率（Z比率）設定のパレット。パレットセット（IPaletteSet）が公開する型です。
    /// </summary>
    public interface IRatioZControl
    {
    }
}
