namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 段差計測の基準側の図形 (基準線・基準区間)。描画色とカーソルの振り分けに使う目印。
    /// </summary>
    public interface ISimpleProfileStepHighBaseFigure
    {
    }
}
