namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 段差計測の計測側で水平カーソルを持つ図形。描画色とカーソルの振り分けに使う目印。
    /// </summary>
    public interface ISimpleProfileStepHighMeasHorizontalCursorFigure
    {
    }
}
