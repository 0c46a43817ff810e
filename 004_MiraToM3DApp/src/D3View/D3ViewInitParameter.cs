namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// 3Dビューを初めて表示するときのパラメータ (D3ViewController.ShowInit に渡す)。
    /// NaN in an angle, the zoom or the Z ratio means "use the configured default" (for the Z
    /// ratio: "calculate it"); NaN in either position keeps the position of the view.
    /// </summary>
    public class D3ViewInitParameter
    {
        public double AngleX { get; set; } = double.NaN;
        public double AngleY { get; set; } = double.NaN;
        public double AngleZ { get; set; } = double.NaN;
        public double Zoom { get; set; } = double.NaN;
        public double ZRatio { get; set; } = double.NaN;
        public bool ZRatioOption { get; set; }
        public double PositionX { get; set; } = double.NaN;
        public double PositionY { get; set; } = double.NaN;

        /// <summary>
        /// 登録済みの角度/ズームのID (-1: なし)
        /// </summary>
        public int AngleZoomId { get; set; } = -1;
    }
}
