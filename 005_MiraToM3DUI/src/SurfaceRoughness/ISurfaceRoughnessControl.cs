namespace MiraTo.M3DUI.SurfaceRoughness
{
    /// <summary>
    /// 面粗さ計測のパレット。パレットセット（IPaletteSet）が公開する型です。
    /// </summary>
    public interface ISurfaceRoughnessControl
    {
    }
}
