/*
 * Hit-tests a point figure. The drawer's pixel bounds are grown by 3 on each side, and the point
 * must fall inside the grown area. Points outside the displayed chart bounds never match.
 */
using System;
using System.Drawing;

using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 点セレクタークラスです。
    /// </summary>
    class SimpleProfilePointSelector : SimpleProfileFigureSelector<ISimpleProfilePointDrawer, ISimpleProfilePoint> {
        static readonly Size Near = new Size(3, 3);

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(ISimpleProfilePointDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;

            var region = drawer.DrawingBounds;
            // Inflating by 3 and 3 grows each side by 3. For example, bounds at (10,10) of size
            // 5x5 become bounds at (7,7) of size 11x11.
            region.Inflate(Near);
            return region.Contains(point);
        }
    }
}
