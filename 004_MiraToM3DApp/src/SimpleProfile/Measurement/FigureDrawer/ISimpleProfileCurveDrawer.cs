using System.Drawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 曲線の図形 (粗さ曲線・うねり曲線など) を描く
    /// </summary>
    internal interface ISimpleProfileCurveDrawer : ISimpleProfileFigureDrawer
    {
        /// <summary>最後に描いた曲線の点列 (画面座標)</summary>
        Point[] DrawingPoints { get; }
    }
}
