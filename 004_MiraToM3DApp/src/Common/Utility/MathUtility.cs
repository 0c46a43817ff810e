/*
 * Static math helpers for angle conversion and degree-minute-second text, distance and hit tests,
 * circle intersections, rounding and clamping. GetDegMinSecString and GetArcPosition round through
 * HalfAdjust, IsNearLine clamps its projection with ClipValue, and the X and Y circle look-ups
 * share one private solver that swaps the axes.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// 計算処理のユーティリティです（角度、距離、円、丸め、範囲の制限）。
    /// </summary>
    public static class MathUtility
    {
        #region 角度

        /// <summary>ラジアンを度に変換します。</summary>
        public static double RadianToDegree(double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        /// <summary>度をラジアンに変換します。</summary>
        public static double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }

        /// <summary>
        /// ラジアンの角度を度・分・秒の文字列にします。<paramref name="format"/> の {0} が度、{1} が分、{2} が秒
        /// （秒は四捨五入した整数）で、負の角度は度に符号が付きます。
        /// </summary>
        public static string GetDegMinSecString(double radian, string format)
        {
            double degree = RadianToDegree(radian);
            // Seconds are rounded from the absolute angle, so minutes and seconds are never
            // negative and 59.6 seconds carry into the next minute; for example -1.5 degrees gives
            // 5400 s, so deg 1, min 30, sec 0.
            long totalSeconds = (long)HalfAdjust(Math.Abs(degree) * 3600.0);
            long deg = totalSeconds / 3600;
            long min = totalSeconds % 3600 / 60;
            long sec = totalSeconds % 60;
            // Only the degree value takes the sign. An angle so small that it rounds to 0 seconds
            // prints unsigned.
            return string.Format(format, degree < 0 && totalSeconds != 0 ? -deg : deg, min, sec);
        }

        /// <summary>
        /// 中心から角度（ラジアン、画面座標で X 軸から Y 軸の向き）の方向に半径だけ離れた位置を返します。
        /// </summary>
        public static Point GetArcPosition(Point center, double angle, int radius)
        {
            // Each offset is rounded on its own, so radius 10 at angle π/2 gives (cx, cy + 10),
            // because cos π/2 ≈ 6e-16 rounds to 0.
            return new Point(center.X + (int)HalfAdjust(radius * Math.Cos(angle)),
                             center.Y + (int)HalfAdjust(radius * Math.Sin(angle)));
        }

        /// <summary>
        /// 底辺の長さと両端の角度（ラジアン）から、残りの2辺の長さを求めます（正弦定理）。
        /// <paramref name="length1"/> は <paramref name="angle1"/> の端から頂点まで、
        /// <paramref name="length2"/> は <paramref name="angle2"/> の端から頂点までの長さです。
        /// </summary>
        /// <returns>三角形ができないとき false</returns>
        public static bool CalcTwoSidesInTriangle(double baseLength, double angle1, double angle2, out double length1, out double length2)
        {
            length1 = 0.0;
            length2 = 0.0;
            // The three angles of a triangle sum to π, so this is the angle at the apex.
            double apexAngle = Math.PI - angle1 - angle2;
            // On failure both outputs stay 0.
            if (baseLength <= 0.0 || angle1 <= 0.0 || angle2 <= 0.0 || apexAngle <= 0.0)
            {
                return false;
            }
            // By the law of sines, every side divided by the sine of its opposite angle gives this
            // same ratio.
            double ratio = baseLength / Math.Sin(apexAngle);
            // length1 joins angle1's end to the apex, so it lies opposite angle2. For example,
            // base 10 with both angles π/4 gives an apex of π/2, a ratio of 10 and both lengths ≈
            // 7.07.
            length1 = ratio * Math.Sin(angle2);
            length2 = ratio * Math.Sin(angle1);
            return true;
        }

        #endregion

        #region 距離と判定

        public static double GetDistance(this Point p1, Point p2)
        {
            return PointUtility.GetDistance(p1, p2);
        }

        public static double GetDistance(PointD p1, PointD p2)
        {
            double dx = p1.X - p2.X, dy = p1.Y - p2.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>2点の距離が <paramref name="distance"/> 以内かどうか（点の拡張メソッドとしても呼ばれます）</summary>
        public static bool IsNear(this Point p1, Point p2, int distance)
        {
            return GetDistance(p1, p2) <= distance;
        }

        /// <summary>点から線分（始点～終点）までの距離が <paramref name="distance"/> 以内かどうか</summary>
        public static bool IsNearLine(this Point point, Point start, Point end, int distance)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y;
            double lengthSquared = dx * dx + dy * dy;
            // t is the point's projection along the segment, as a fraction of its length. A
            // zero-length segment falls back to its start point.
            double t = lengthSquared == 0.0 ? 0.0 : ((point.X - start.X) * dx + (point.Y - start.Y) * dy) / lengthSquared;
            // Clamping to [0, 1] measures past either end to that end instead. For example,
            // segment (0,0)-(10,0) and point (15,3) give t = 1.5, clamped to 1, for a distance of
            // ≈ 5.83.
            t = ClipValue(0.0, 1.0, t);
            var nearest = new PointD(start.X + t * dx, start.Y + t * dy);
            return GetDistance(new PointD(point.X, point.Y), nearest) <= distance;
        }

        /// <summary>左上の位置と大きさの矩形（境界を含む）に点があるかどうか</summary>
        public static bool IsInRectangle(Point location, SizeF size, Point point)
        {
            // The right and bottom edges count as inside. The size is a SizeF, so it can be
            // fractional.
            return point.X >= location.X && point.X <= location.X + size.Width
                && point.Y >= location.Y && point.Y <= location.Y + size.Height;
        }

        #endregion

        #region 円

        /// <summary>
        /// 円と縦線 x の交点の Y 座標（2つ、小さい方が先）。交わらなければ null。
        /// </summary>
        public static double[] GetYOnCircle(PointD center, double radius, double x)
        {
            return GetOtherOnCircle(center.X, center.Y, radius, x);
        }

        public static double[] GetYOnCircle(PointF center, double radius, double x)
        {
            return GetOtherOnCircle(center.X, center.Y, radius, x);
        }

        public static double[] GetYOnCircle(Point center, double radius, double x)
        {
            return GetOtherOnCircle(center.X, center.Y, radius, x);
        }

        /// <summary>
        /// 円と横線 y の交点の X 座標（2つ、小さい方が先）。交わらなければ null。
        /// </summary>
        public static double[] GetXOnCircle(PointF center, double radius, double y)
        {
            // The X and Y arguments are swapped, so the same solver works along the other axis.
            return GetOtherOnCircle(center.Y, center.X, radius, y);
        }

        public static double[] GetXOnCircle(Point center, double radius, double y)
        {
            return GetOtherOnCircle(center.Y, center.X, radius, y);
        }

        private static double[] GetOtherOnCircle(double centerAlong, double centerOther, double radius, double along)
        {
            double d = along - centerAlong;
            double squared = radius * radius - d * d;
            // A negative value means the line misses the circle. A tangent line still returns two
            // equal values.
            if (squared < 0.0)
            {
                return null;
            }
            double h = Math.Sqrt(squared);
            return new[] { centerOther - h, centerOther + h };
        }

        #endregion

        #region 丸めと範囲

        /// <summary>四捨五入（0.5 は正の方向に丸めます）</summary>
        public static double HalfAdjust(double num)
        {
            return NumUtil.HalfAdjust(num);
        }

        /// <summary>小数点以下 <paramref name="decimalPlaces"/> 桁に四捨五入します。</summary>
        public static double HalfAdjust(double num, int decimalPlaces)
        {
            double scale = Math.Pow(10.0, decimalPlaces);
            // Floor(x + 0.5) sends halves toward positive, so -2.345 to 2 places gives -234.5 +
            // 0.5 = -234, which is -2.34.
            return Math.Floor(num * scale + 0.5) / scale;
        }

        /// <summary>値を最小値～最大値の範囲に収めます。</summary>
        public static int ClipValue(int min, int max, int value)
        {
            // If min exceeds max, max is returned.
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>値を最小値～最大値の範囲に収めます。</summary>
        public static double ClipValue(double min, double max, double value)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>
        /// 大きさ <paramref name="size"/> の値を入力する欄の増減値: 大きさの桁の 1/100 の 10 のべき乗
        /// （例えば 350 なら 1）。大きさがなければ 1。
        /// </summary>
        public static decimal GetIncrement(double size)
        {
            // The negated test also catches zero, negative sizes and NaN.
            if (!(size > 0.0))
            {
                return 1m;
            }
            // For example, 350 gives floor(2.54) = 2, so 10^0 = 1, and 0.5 gives floor(-0.30) =
            // -1, so 10^-3 = 0.001.
            return (decimal)Math.Pow(10.0, Math.Floor(Math.Log10(size)) - 2);
        }

        #endregion
    }
}
