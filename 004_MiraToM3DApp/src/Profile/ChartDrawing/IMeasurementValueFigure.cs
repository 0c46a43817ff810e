namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 測定値のラベルを持つチャート図形です。ラベルはマウスで選択・移動されます。
    /// </summary>
    public interface IMeasurementValueFigure : IChartFigure
    {
        /// <summary>
        /// 測定値のラベル。
        /// </summary>
        ChartLabel Label { get; }

        /// <summary>
        /// マウスカーソルでポイントされているか。
        /// </summary>
        bool IsPointed { get; set; }
    }
}
