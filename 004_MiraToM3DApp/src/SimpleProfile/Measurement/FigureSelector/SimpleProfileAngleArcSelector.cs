/*
 * Hit-tests an angle arc as drawn on the chart, in pixel coordinates. A point counts as near if it
 * lies within 3 pixels of the drawn start or end position. It also counts if its distance from the
 * drawn center is within 3 pixels of the radius and its angle falls inside the drawn sweep. Points
 * outside the displayed chart bounds never match.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 角度弧セレクタークラスです。
    /// </summary>
    class SimpleProfileAngleArcSelector : SimpleProfileFigureSelector<SimpleProfileAngleArcDrawer, SimpleProfileAngleArc> {

        const int Near = 3;

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public override bool IsNear(SimpleProfileAngleArcDrawer drawer, Point point) {
            // チャート表示範囲外
            if (!this.Chart.DisplayChartBounds.Contains(point)) return false;

            var mpd = new PointD(point.X, point.Y);

            // 始点・終点部分
            if (Geometrical.CalculateDistance(new PointD(drawer.DrawingStartPos.X, drawer.DrawingStartPos.Y), mpd) <= Near)
                return true;
            if (Geometrical.CalculateDistance(new PointD(drawer.DrawingEndPos.X, drawer.DrawingEndPos.Y), mpd) <= Near)
                return true;

            var center = new PointD(drawer.DrawingCenter.X, drawer.DrawingCenter.Y);
            var radius = drawer.DrawingRadius;

            // 中心からの距離
            var rect = new RectangleD(center.X - radius, center.Y - radius, radius * 2.0, radius * 2.0);
            if (!rect.Contains(mpd))
                return false;
            var distance = Geometrical.CalculateDistance(center, mpd);
            // Keeps only the ring of radius plus or minus 3. For example, radius 50 accepts
            // distances from 47 through 53.
            if (radius - Near > distance || radius + Near < distance)
                return false;

            // 開始角度から指定弧の総度分の中にあるか
            var angle = Geometrical.CalculateAngle(new PointD(center.X, -center.Y), new PointD(mpd.X, -mpd.Y));
            var startAngle = drawer.DrawingStartAngle;
            // Y is negated for the angle because screen Y grows downward, and the start angle is
            // mirrored in the same way as 2π minus it. The arc then runs from there down by the
            // sweep. For example, a start of π/2 and a sweep of π/2 give a range from π to 3π/2.
            startAngle = (2.0 * Math.PI) - startAngle;
            var endAngle = startAngle - drawer.DrawingSweepAngle;
            if (endAngle <= angle && angle <= startAngle)
                return true;
            // A negative angle gets a second try after adding 2π. For example, -π/2 becomes 3π/2,
            // which then falls inside a range such as π to 3π/2.
            if (0 > angle) {
                if (0 < startAngle || 0 < endAngle) {
                    angle += 2.0 * Math.PI;
                    if (endAngle <= angle && angle <= startAngle)
                        return true;
                }
            }

            return false;
        }
    }
}
