using MiraTo.D3Viewer;


namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// シンプルプロファイル測定結果
    /// </summary>
    public class SimpleProfileLowerAreaPolygon : SimpleProfileAreaPolygon
    {
    }
}
