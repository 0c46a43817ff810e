using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 直線の図形 (水平線・垂直線・線) を描く。最後に描いた線を選択判定に使う。
    /// </summary>
    internal interface ISimpleProfileLineFigureDrawer : ISimpleProfileFigureDrawer
    {
        /// <summary>最後に描いた線 (画面座標)</summary>
        LineRoi DrawingLine { get; }
    }
}
