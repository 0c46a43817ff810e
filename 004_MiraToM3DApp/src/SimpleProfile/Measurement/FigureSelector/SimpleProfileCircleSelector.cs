/*
 * Hit-tests a circle figure by its drawn outline. The drawer supplies up to two polylines. The
 * point is near when LineRoi.IsNear, with a 3 by 3 tolerance, accepts any segment between
 * consecutive points. Points outside the displayed chart bounds never match.
 */
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 円セレクタークラスです。
    /// </summary>
    class SimpleProfileCircleSelector : SimpleProfileFigureSelector<SimpleProfileCircleDrawer, ISimpleProfileCircle> {
        static readonly Size Near = new Size(3, 3);

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(SimpleProfileCircleDrawer drawer, Point point) {
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;

            var pointsList = new System.Collections.Generic.List<Point[]>();
            if (drawer.DrawingPoints1 != null)
                pointsList.Add(drawer.DrawingPoints1);
            if (drawer.DrawingPoints2 != null)
                pointsList.Add(drawer.DrawingPoints2);

            if (0 < pointsList.Count) {
                // One LineRoi is reused for every segment by resetting Start and End, instead of
                // creating one per segment.
                var roi = new LineRoi(Point.Empty, Point.Empty);
                foreach (var points in pointsList) {
                    // A polyline of n points gives n-1 segments. One with fewer than two points
                    // gives none and cannot match.
                    for (var i = 0; i < points.Length - 1; i++) {
                        roi.Start = points[i];
                        roi.End = points[i + 1];
                        if (roi.IsNear(point, Near))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
