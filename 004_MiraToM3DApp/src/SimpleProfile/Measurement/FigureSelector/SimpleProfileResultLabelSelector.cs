/*
 * Hit-tests a result label against the drawer's pixel bounds with no extra margin, unlike the
 * other selectors here. Points outside the displayed chart bounds are rejected first.
 */
using System.Drawing;

using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 結果ラベルセレクタークラスです。
    /// </summary>
    class SimpleProfileResultLabelSelector : SimpleProfileFigureSelector<SimpleProfileLabelDrawer, SimpleProfileResultLabel> {
        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(SimpleProfileLabelDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;
            // A label drawn partly outside the chart can only be picked on the part that lies
            // inside the displayed bounds.
            return drawer.DrawingBounds.Contains(point);
        }
    }
}
