namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 段差計測の計測側の図形 (計測線・計測区間)。描画色とカーソルの振り分けに使う目印。
    /// </summary>
    public interface ISimpleProfileStepHighMeasFigure
    {
    }
}
