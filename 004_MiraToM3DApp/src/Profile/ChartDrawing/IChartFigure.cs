namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// プロファイルチャート上に描画する図形です。
    /// </summary>
    public interface IChartFigure
    {
        /// <summary>
        /// 表示状態を取得/設定する。
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// 図形を描画する。
        /// </summary>
        /// <param name="g">ProfileChartGraphicsオブジェクト。</param>
        void Draw(ProfileChartGraphics g);
    }
}
