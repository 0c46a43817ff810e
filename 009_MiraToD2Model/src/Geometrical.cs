/*
 * Static helpers for plane geometry on PointD values and on Line objects of the form A·x + B·y + C
 * = 0. The line-intersection methods solve the two equations by Cramer's rule once IsParallel has
 * ruled out a zero determinant, and they return PointD.NaN when there is no single point. The
 * segment version also clips the result to the bounding boxes of both segments. The angle, circle,
 * area and centroid methods are independent formulas, with two exceptions: CalculateSquareGravity
 * combines CalculateTriangleGravity with CalculateTriangleArea, and Calculate3PointsCircle uses
 * CalculateDistance for the radius.
 */
using System;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 幾何学ライブラリです。
    /// </summary>
    public static class Geometrical
    {
        #region 計算2点間の距離を求める
        /// <summary>
        /// 2点間の距離を求めます。
        /// </summary>
        /// <param name="point1">点1</param>
        /// <param name="point2">点2</param>
        /// <returns>2点間の距離（ピクセル単位）</returns>
        public static double CalculateDistance( PointD point1, PointD point2 )
        {
            double dx = point1.X - point2.X;
            double dy = point1.Y - point2.Y;

            return Math.Sqrt( dx * dx + dy * dy );
        }
        #endregion

        #region 計算2線が平行かどうかを判定する
        /// <summary>
        /// 2線が平行かどうか判定します
        /// </summary>
        /// <param name="line1">直線1</param>
        /// <param name="line2">直線2</param>
        /// <returns>平行なら真、違うなら偽。</returns>
        public static bool IsParallel( Line line1, Line line2 )
        {
            // smi is the negated determinant A2·B1 − A1·B2 of the two equations. Only an exact
            // zero counts as parallel, so nearly parallel lines pass and may give very distant
            // intersections.
            double smi = line1.B * line2.A - line2.B * line1.A;

            return ( smi == 0 );
        }
        #endregion

        #region 計算2直線の交点を求める
        /// <summary>
        /// 2直線の交点を求めます
        /// </summary>
        /// <param name="line1">直線1</param>
        /// <param name="line2">直線2</param>
        /// <returns>2直線の交点</returns>
        public static PointD CalculateIntersection( Line line1, Line line2 )
        {
            if( IsParallel( line1, line2 ) == true )
            {
                return PointD.NaN;
            }
            // This is Cramer's rule with the determinant negated in both numerator and
            // denominator. Example: the line through (0,0) and (2,2) is 2x − 2y = 0, and the line
            // through (0,2) and (2,0) is −2x − 2y + 4 = 0. The denominator is (−2)(−2) − (−2)(2) =
            // 8, px = (0 − 4·(−2))/8 = 1 and py = (2·4 − 0)/8 = 1.
            double px = ( line1.C * line2.B - line2.C * line1.B ) / ( line1.B * line2.A - line2.B * line1.A );
            double py = ( line1.A * line2.C - line2.A * line1.C ) / ( line1.B * line2.A - line2.B * line1.A );

            return new PointD( px, py );
        }

        /// <summary>
        /// 2線分の交点を求めます。
        /// </summary>
        /// <param name="segment1">線分１</param>
        /// <param name="segment2">線分２</param>
        /// <returns>交点</returns>
        public static PointD CalculateIntersection( Segment segment1, Segment segment2 )
        {
            // Converts both segments to SegmentD and uses that overload.
            return CalculateIntersection((SegmentD)segment1, (SegmentD)segment2);
        }

        /// <summary>
        /// 2線分の交点を求めます。
        /// </summary>
        /// <param name="segment1">線分１</param>
        /// <param name="segment2">線分２</param>
        /// <returns>交点</returns>
        public static PointD CalculateIntersection(SegmentD segment1, SegmentD segment2)
        {
            // These Line objects are the segments' infinite lines; a segment whose endpoints
            // coincide gives a vertical Line through that point.
            Line line1 = new Line( segment1.Point1, segment1.Point2 );
            Line line2 = new Line( segment2.Point1, segment2.Point2 );

            //  2つの線が平行のとき
            if (IsParallel(line1, line2) == true)
            {
                //  交点を求めない
                return PointD.NaN;
            }

            //  2つの直線の交点を求める
            double px = (line1.C * line2.B - line2.C * line1.B) / (line1.B * line2.A - line2.B * line1.A);
            double py = (line1.A * line2.C - line2.A * line1.C) / (line1.B * line2.A - line2.B * line1.A);

            // These are the bounding boxes of both segments. The line intersection must fall
            // inside both boxes, endpoints included, to be returned.
            double xStart1 = Math.Min(segment1.Point1.X, segment1.Point2.X);
            double xEnd1 = Math.Max(segment1.Point1.X, segment1.Point2.X);
            double xStart2 = Math.Min(segment2.Point1.X, segment2.Point2.X);
            double xEnd2 = Math.Max(segment2.Point1.X, segment2.Point2.X);

            double yStart1 = Math.Min(segment1.Point1.Y, segment1.Point2.Y);
            double yEnd1 = Math.Max(segment1.Point1.Y, segment1.Point2.Y);
            double yStart2 = Math.Min(segment2.Point1.Y, segment2.Point2.Y);
            double yEnd2 = Math.Max(segment2.Point1.Y, segment2.Point2.Y);

            //  交点が両線分の端点を超えてはいけない
            if ((px < xStart1) || (px > xEnd1) ||
                (px < xStart2) || (px > xEnd2))
            {
                return PointD.NaN;
            }

            if ((py < yStart1) || (py > yEnd1) ||
                (py < yStart2) || (py > yEnd2))
            {
                return PointD.NaN;
            }

            return new PointD(px, py);
        }
        #endregion

        #region 計算点から直線へ下ろした垂線を求める
        /// <summary>
        /// 指定点から、指定された線分へ下ろした垂線を求めます。
        /// </summary>
        /// <param name="segment">線分</param>
        /// <param name="point">点</param>
        /// <returns>垂線を表す直線情報</returns>
        /// <remarks>垂線の点を取得するには、CalculateIntersectionを使用します。</remarks>
        public static Line CalculatePerpendicular( SegmentD segment, PointD point )
        {
            // 結果
            Line result = new Line();

            // 線分が縦線ならば
            if( segment.Point1.X == segment.Point2.X )
            {
                result.A = 0;
                result.B = 1;
                result.C = -point.Y;
            }
            else if( segment.Point1.Y == segment.Point2.Y )
            {
                // A horizontal segment gets the vertical line x − point.X = 0 through the point.
                result.A = 1;
                result.B = 0;
                result.C = -point.X;
            }
            else
            {
                // 元の線分の直線の傾きを求める
                double f = segment.CalcurateDelta();

                // 垂線は傾きが -1/f となる
                double fValue = -1 / f;

                // 垂線の切片を求める
                double scalar = -fValue * point.X + point.Y;
                // The result is fValue·x − y + scalar = 0, that is y = fValue·x + scalar, with f
                // used as the segment's slope. Example: f = 2 through the point (1,1) gives fValue
                // = −0.5, scalar = 0.5 + 1 = 1.5 and the line −0.5x − y + 1.5 = 0, which holds at
                // (1,1).
                result.C = scalar;

                result.A = fValue;
                result.B = -1.0;

            }

            return result;
        }
        #endregion

        #region 計算点1と点2に線を引いたとき、水平線からの角度を求める

        /// <summary>
        /// 点1と点2に線を引いたとき、水平線からの角度を求める
        /// </summary>
        /// <param name="point1">点1</param>
        /// <param name="point2">点2</param>
        /// <returns>角度（ラジアン）</returns>
        public static double CalculateAngle( PointD point1, PointD point2 )
        {
            // Equal points, where dx and dy are both 0, return 0.
            double angle = 0;

            double dx = point2.X - point1.X;
            double dy = 0;

            // 0除算を避けます
            if( dx != 0 )
            {
                dy = point2.Y - point1.Y;

                // なす角度を計算します
                double tan = dy / dx;
                angle = Math.Atan( tan );

                // ただし、Atanは象限を考慮しないので、
                // tanの正負と、dy／dxの正負で象限を求めます
                // arctanの値域は、ー90度から90度なので、
                // もし第２、第３象限の時は半回転させて象限を合わせます
                if( ( ( tan > 0 ) && ( dy < 0 ) ) || ( ( tan < 0 ) && ( dy > 0 ) ) || ( ( tan == 0 ) && ( dx < 0 ) ) )
                {
                    // Each of the three conditions implies dx < 0, so π is added exactly when dx
                    // is negative. A zero dy over a negative dx gives −0.0, which equals 0.
                    // Results therefore run from −π/2 up to, but not including, 3π/2, not the
                    // −π..π range of Atan2. Example: from (0,0) to (−1,−1), tan = 1, Atan gives
                    // π/4, and dy < 0 adds π, returning 5π/4.
                    angle += Math.PI;
                }
            }
            else
            {
                dy = point2.Y - point1.Y;

                if( dy > 0 )
                {
                    // A vertical direction gets π/2 when dy > 0 and −π/2 when dy < 0, the same
                    // signs as the Atan branch gives just beside it.
                    angle = ( Math.PI / 2 );
                }
                else if( dy < 0 )
                {
                    angle = ( -Math.PI / 2 );
                }
            }

            return angle;
        }
        #endregion

        #region 計算ポイント１、ポイント２、ポイント３のなす角度を求める

        /// <summary>
        /// ポイント１、ポイント２、ポイント３でなす角度を求める
        /// </summary>
        /// <param name="point1">ポイント１</param>
        /// <param name="point2">ポイント２</param>
        /// <param name="point3">ポイント３</param>
        /// <returns>ポイント１、ポイント２、ポイント３でなす角度（ラジアン）</returns>
        public static double CalculateAngle( PointD point1, PointD point2, PointD point3 )
        {
            // ang1 is the direction from point1 to point2, and ang2 the direction from point3 to
            // point2. Their difference is not normalized and can lie anywhere in (−2π, 2π).
            // Example: (0,0), (1,0) and (1,1) give ang1 = 0 and ang2 = Atan2(−1, 0) = −π/2, so the
            // result is −π/2.
            double ang1 = Math.Atan2( point2.Y - point1.Y, point2.X - point1.X );
            double ang2 = Math.Atan2( point2.Y - point3.Y, point2.X - point3.X );

            return ang2 - ang1;
        }
        #endregion

        #region 計算3点を通る円のパラメータを求める
        /// <summary>
        /// 3点を通る円のパラメータを求めます。
        /// </summary>
        /// <param name="point1">点1</param>
        /// <param name="point2">点2</param>
        /// <param name="point3">点3</param>
        /// <param name="center">中心点</param>
        /// <param name="radius">半径</param>
        /// <returns>結果が得られるならば、真。得られないなら偽。</returns>
        public static bool Calculate3PointsCircle( PointD point1, PointD point2, PointD point3, out PointD center, out double radius )
        {
            // c is twice the signed area of the triangle. It is zero when the points are collinear
            // or two of them coincide, and only an exact zero is rejected.
            double c = point2.Y * point1.X - point1.Y * point2.X + point3.Y * point2.X
                     - point2.Y * point3.X + point1.Y * point3.X - point3.Y * point1.X;

            // c == 0ならば、分母が0で計算不可能
            if( c == 0 )
            {
                center = PointD.NaN;
                radius = Double.NaN;
                return false;
            }

            // These are the circumcenter formulas. Example: (1,0), (0,1) and (−1,0) give c = 2, xx
            // = (1 + 0 − 1)/4 = 0 and yy = −(1 − 2 + 1)/4 = 0, so the center is (0,0) and the
            // radius is 1.
            double xx = ( ( point1.X * point1.X + point1.Y * point1.Y ) * ( point2.Y - point3.Y ) +
                          ( point2.X * point2.X + point2.Y * point2.Y ) * ( point3.Y - point1.Y ) +
                          ( point3.X * point3.X + point3.Y * point3.Y ) * ( point1.Y - point2.Y ) ) / ( 2 * c );

            double yy = -1 * ( ( point1.X * point1.X + point1.Y * point1.Y ) * ( point2.X - point3.X ) +
                               ( point2.X * point2.X + point2.Y * point2.Y ) * ( point3.X - point1.X ) +
                               ( point3.X * point3.X + point3.Y * point3.Y ) * ( point1.X - point2.X ) ) / ( 2 * c );

            center = new PointD( xx, yy );

            // The radius is measured to point1 only; the other two points lie at the same distance
            // from the center, up to rounding.
            radius = CalculateDistance( point1, center );

            return true;
        }
        #endregion

        #region 計算点1、点2、点3で形成される三角形の面積を求める

        /// <summary>
        /// 点1、点2、点3で形成される三角形の面積を求める
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <param name="pt3">点3</param>
        /// <returns>点1、点2、点3で形成される三角形の面積</returns>
        public static double CalculateTriangleArea( PointD pt1, PointD pt2, PointD pt3 )
        {
            // The area is signed. It is positive when pt1, pt2, pt3 run counterclockwise with y
            // pointing up, negative when they run clockwise, and 0 when they are collinear.
            // Example: (0,0), (1,0) and (0,1) give 0.5.
            return ( ( ( pt2.X - pt1.X ) * ( pt3.Y - pt1.Y ) ) - ( ( pt2.Y - pt1.Y ) * ( pt3.X - pt1.X ) ) ) / 2;
        }
        #endregion

        #region 計算点1、点2、点3で形成される三角形の中心点を求める

        /// <summary>
        /// 点1、点2、点3で形成される三角形の中心点を求める
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <param name="pt3">点3</param>
        /// <returns>中心点</returns>
        public static PointD CalculateTriangleGravity( PointD pt1, PointD pt2, PointD pt3 )
        {
            PointD center = new PointD();

            // The centroid is the plain average of the three vertices.
            center.X = ( pt1.X + pt2.X + pt3.X ) / 3;
            center.Y = ( pt1.Y + pt2.Y + pt3.Y ) / 3;

            return center;

        }
        #endregion

        #region 計算点1、点2、点3、点4で形成される四角形の中心点を求める

        /// <summary>
        /// 点1、点2、点3、点4で形成される四角形の中心点を求める
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <param name="pt3">点3</param>
        /// <param name="pt4">点4</param>
        /// <returns>中心点</returns>
        /// <remarks>
        ///       pt1      pt4
        ///        　       　
        ///        　    　　　x(weight)　　　　
        ///        　    　　　
        ///       pt2      pt3
        /// 
        ///       2分割して、pt1、pt2、pt3で1個と、pt1、pt3、pt4で1個の三角形にします。
        /// </remarks>
        public static PointD CalculateSquareGravity( PointD pt1, PointD pt2, PointD pt3, PointD pt4 )
        {
            // The quadrilateral is split along the pt1–pt3 diagonal, so the points must be given
            // in order around the shape. Each triangle's centroid is weighted by its signed area,
            // and the signs cancel in the final division, so clockwise input works too. Example:
            // (0,0), (0,1), (1,1), (1,0) give areas −0.5 and −0.5 with centroids (1/3, 2/3) and
            // (2/3, 1/3), so the result is (−0.5/−1, −0.5/−1) = (0.5, 0.5). A total area of zero
            // gives NaN or infinite coordinates.
            PointD gravity = new PointD();

            // 三角形pt1、pt2、pt3の重心
            PointD gravity124 = CalculateTriangleGravity( pt1, pt2, pt3 );
            // 三角形pt1、pt2、pt3の面積
            double area124 = CalculateTriangleArea( pt1, pt2, pt3 );

            // 三角形pt1、pt3、pt4の重心
            PointD gravity423 = CalculateTriangleGravity( pt1, pt3, pt4 );
            // 三角形pt1、pt3、pt4の面積
            double area423 = CalculateTriangleArea( pt1, pt3, pt4 );

            // 重心と面積をかける
            double gravityX = area124 * gravity124.X + area423 * gravity423.X;
            double gravityY = area124 * gravity124.Y + area423 * gravity423.Y;

            // 四角形の面積
            double weightArea = area124 + area423;

            // すべて足して、四角形の面積で割れば、四角形の重心が得られる
            return new PointD( gravityX / weightArea, gravityY / weightArea );
        }
        #endregion
    }
}
