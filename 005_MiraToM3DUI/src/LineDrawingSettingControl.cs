namespace MiraTo.M3DUI
{
    /// <summary>
    /// 線の描画設定（線幅、通常時と選択時の色）。点の描画設定の部品が線幅と色を持つので、
    /// それをそのまま使います（点の大きさは使いません）。
    /// </summary>
    public class LineDrawingSettingControl : PointDrawingSettingControl
    {
    }
}
