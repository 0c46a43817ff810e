using System.Drawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 点の図形を描く
    /// </summary>
    internal interface ISimpleProfilePointDrawer : ISimpleProfileFigureDrawer
    {
        /// <summary>最後に描いた点の外接矩形 (画面座標)</summary>
        Rectangle DrawingBounds { get; }

        /// <summary>点の大きさ</summary>
        int PointSize { get; set; }
    }
}
