namespace MiraTo.M3DUI.D2View
{
    /// <summary>
    /// 2D表示のパレット。パレットセット（IPaletteSet）が公開する型です。
    /// </summary>
    public interface ID2ViewControl
    {
    }
}
