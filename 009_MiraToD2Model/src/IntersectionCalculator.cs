/*
 * Computes where the lines of two segments cross, and reports separately whether that point lies
 * on both segments. A vertical segment cannot be written as y = slope·x + intercept. A vertical
 * and horizontal pair is therefore solved directly, and a vertical and oblique pair is solved with
 * x and y swapped, which turns the vertical segment into a flat LinearFunction. All other pairs
 * use LinearFunction.GetIntersectionD. The returned point lies on the infinite lines even when
 * onTheSegment is false.
 */
using System;
using System.Linq;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 線分同士の交点を取得するためのクラス。
    /// </summary>
    public class IntersectionCalculator
    {
        #region パブリック静的メソッド

        #region GetIntersection　メソッド
        /// <summary>
        /// 2線分の交点を取得します。
        /// </summary>
        /// <param name="sx">座標軸X上の線分</param>
        /// <param name="sy">座標軸Y上の線分</param>
        /// <param name="onTheSegment">交点が両方の線分上にあるかどうか</param>
        /// <returns>交点情報（存在しない場合はNULL）</returns>
        public static PointD? GetIntersection( SegmentD sx, SegmentD sy, out bool onTheSegment )
        {
            PointD? intersection = null;
            // onTheSegment starts true and stays true on every null return, so callers must test
            // the result for null before reading the flag.
            onTheSegment = true;
            
            // 線分の両端点が同じならば
            if( PointD.Equals( sx.Point1, sx.Point2 ) || PointD.Equals( sy.Point1, sy.Point2 ) )
            {
                // A segment whose two ends are equal has no direction.
                return null;
            }

            // 線分同士が共に垂直、または共に水平ならば「交差しない」
            if( ( sx.IsVertical && sy.IsVertical ) || ( sx.IsHorizontal && sy.IsHorizontal ) )
            {
                // Two vertical or two horizontal segments are parallel, and this includes
                // overlapping ones.
                return null;
            }

            if( sx.IsVertical || sy.IsVertical )
            {
                // 垂直線だった場合は、垂直線、他方の線分
                // x座標を求める
                SegmentD sv = sx.IsVertical ? sx : sy;
                SegmentD so = sx.IsVertical ? sy : sx;

                if(so.IsHorizontal)
                {
                    double minX = Math.Min( so.Point1.X, so.Point2.X );
                    double maxX = Math.Max( so.Point1.X, so.Point2.X );

                    if( ( sv.Point1.X < minX ) || ( sv.Point1.X > maxX ) )
                    {
                        onTheSegment = false;
                    }

                    double minY = Math.Min( sv.Point1.Y, sv.Point2.Y );
                    double maxY = Math.Max( sv.Point1.Y, sv.Point2.Y );

                    if( ( so.Point1.Y < minY ) || ( so.Point1.Y > maxY ) )
                    {
                        onTheSegment = false;
                    }

                    // The crossing takes its x from the vertical segment and its y from the
                    // horizontal one. The two range checks above test each of these coordinates
                    // against the other segment.
                    return new PointD( sv.Point1.X, so.Point1.Y );
                }
                else
                {
                    try
                    {
                        // Each point is passed as (Y, X). In this swapped space the vertical
                        // segment has slope 0 and the oblique one a finite nonzero slope, and
                        // their crossing is swapped back on the next line.
                        LinearFunction svd = new LinearFunction( new PointD( sv.Point1.Y, sv.Point1.X ), new PointD( sv.Point2.Y, sv.Point2.X ) );
                        LinearFunction sod = new LinearFunction( new PointD( so.Point1.Y, so.Point1.X ), new PointD( so.Point2.Y, so.Point2.X ) );
                        intersection = svd.GetIntersectionD( sod );
                        intersection = new PointD( intersection.Value.Y, intersection.Value.X );
                    }
                    catch
                    {
                        // Exceptions from LinearFunction, such as ArgumentException for equal x
                        // values or equal slopes, become a null result.
                        return null;
                    }
                }
            }
            else
            {
                // 線分を伸長した直線を求めます。
                try
                {
                    LinearFunction lfx = new LinearFunction( sx.Point1, sx.Point2 );
                    LinearFunction lfy = new LinearFunction( sy.Point1, sy.Point2 );

                    // 線分同士が平行だった場合は処理しない
                    if( lfx.Slope == lfy.Slope )
                    {
                        return null;
                    }

                    intersection = lfx.GetIntersectionD( lfy );
                }
                catch
                {
                    return null;
                }
            }

   

            if( intersection == null )
            {
                return null;
            }

            // 交点が線分の範囲外ならば、線分上には無い
            {
                // This is an inclusive bounding-box test on sx. Failing it on either segment
                // clears onTheSegment, but the intersection is still returned. Example: sx from
                // (0,0) to (2,2) and sy from (0,4) to (4,0) have slopes 1 and −1 and meet at
                // (2,2), the end of sx, which counts as being on both.
                double xMin = Math.Min( sx.Point1.X, sx.Point2.X );
                double xMax = Math.Max( sx.Point1.X, sx.Point2.X );

                double yMin = Math.Min( sx.Point1.Y, sx.Point2.Y );
                double yMax = Math.Max( sx.Point1.Y, sx.Point2.Y );

                if( ( intersection.Value.X < xMin || intersection.Value.X > xMax ) ||
                    ( intersection.Value.Y < yMin || intersection.Value.Y > yMax ) )
                {
                    onTheSegment = false;
                }
            }

            {
                double xMin = Math.Min( sy.Point1.X, sy.Point2.X );
                double xMax = Math.Max( sy.Point1.X, sy.Point2.X );

                double yMin = Math.Min( sy.Point1.Y, sy.Point2.Y );
                double yMax = Math.Max( sy.Point1.Y, sy.Point2.Y );

                if( ( intersection.Value.X < xMin || intersection.Value.X > xMax ) ||
                    ( intersection.Value.Y < yMin || intersection.Value.Y > yMax ) )
                {
                    onTheSegment = false;
                }
            }

            return intersection;
        }
        #endregion
        #endregion
    }
}
