namespace MiraTo.M3DUI.M3DChart
{
    /// <summary>
    /// M3DのChart表示コントロールの管理する線情報を格納するコレクションクラス
    /// </summary>
    public class M3DChartColorLineCollection : M3DChartItemCollection<M3DChartColorLine>
    {
    }
}
