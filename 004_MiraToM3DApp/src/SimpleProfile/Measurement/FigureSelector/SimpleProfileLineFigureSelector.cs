/*
 * Hit-tests a straight-line figure by asking the drawer's DrawingLine whether the point is within
 * a 3 by 3 pixel tolerance. Points outside the displayed chart bounds are rejected first.
 */
using System.Drawing;

using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 直線セレクタークラスです。
    /// </summary>
    class SimpleProfileLineFigureSelector : SimpleProfileFigureSelector<ISimpleProfileLineFigureDrawer, ISimpleProfileLine> {
        readonly Size Near = new Size(3, 3);

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(ISimpleProfileLineFigureDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;
            return drawer.DrawingLine.IsNear(point, this.Near);
        }
    }
}
