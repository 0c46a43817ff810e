/*
 * Hit-tests a curve by walking its drawn polyline and testing each segment between consecutive
 * points with LineRoi.IsNear and a 3 by 3 tolerance, returning true at the first hit. A point
 * outside the displayed chart bounds never matches. A curve whose drawing points are null or fewer
 * than two never matches either.
 */
using System.Drawing;

using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 曲線セレクタークラスです。
    /// </summary>
    class SimpleProfileCurveSelector : SimpleProfileFigureSelector<ISimpleProfileCurveDrawer, ISimpleProfileCurve> {
        static readonly Size Near = new Size(3, 3);

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(ISimpleProfileCurveDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;

            if (drawer.DrawingPoints != null && 1 < drawer.DrawingPoints.Length) {
                // A single LineRoi is retargeted for each segment in turn.
                var roi = new LineRoi(Point.Empty, Point.Empty);
                var points = drawer.DrawingPoints;
                for (var i = 0; i < points.Length - 1; i++) {
                    roi.Start = points[i];
                    roi.End = points[i + 1];
                    if (roi.IsNear(point, Near))
                        return true;
                }
            }
            return false;
        }
    }
}
