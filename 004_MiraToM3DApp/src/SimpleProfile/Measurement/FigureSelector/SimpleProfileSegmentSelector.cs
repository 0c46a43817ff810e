/*
 * Hit-tests a segment figure by its drawn line with a 3 by 3 pixel tolerance, after rejecting
 * points outside the displayed chart bounds. It takes only SimpleProfileSegmentDrawer, so a drawer
 * of any other type makes the interface IsNear return false.
 */
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 中心線セレクタークラスです。
    /// </summary>
    class SimpleProfileSegmentSelector : SimpleProfileFigureSelector<SimpleProfileSegmentDrawer, ISimpleProfileSegment> {
        static readonly Size Near = new Size(3, 3);

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(SimpleProfileSegmentDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;
            return drawer.DrawingLine.IsNear(point, Near);
        }
    }
}
