/*
 * Models a non-vertical line as y = slope·x + intercept. It can evaluate the line at x or at y,
 * build the perpendicular through a point, find crossings with another line, a rectangle or a
 * circle, and measure the distance to a point. The two-point constructors derive the slope, then
 * Set derives the intercept from one point. They throw ArgumentException for equal x values,
 * because a vertical line has no slope. Point overloads widen to PointF, and float versions round
 * their results to float. GetDistance finds the foot of the perpendicular through GetVerticalLine
 * and GetIntersection, and the Point overload truncates the distance to int.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 直線を表現するためのクラスです。
    /// </summary>
    public class LinearFunction : IFunction, ICloneable
    {
        #region パブリックコンストラクタ

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 傾き0、切片0の線形の関数を作成します。
        /// </summary>
        public LinearFunction()
            : this( 0d, 0d )
        {
        }
        #endregion

        #region 関数の線形式を求めるための正規化コンストラクタ
        /// <summary>
        /// 線形の関数を作成します。
        /// </summary>
        /// <param name="slope">直線の傾き</param>
        /// <param name="intercept">切片</param>
        public LinearFunction( double slope, double intercept )
        {
            this.slope = slope;
            this.intercept = intercept;
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 点から決定できる線形な関数を作成します。
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <remarks>
        /// x座標が同じ点ならば、直線が決定できないため、ArgumentException を発生します。
        /// </remarks>
        public LinearFunction( Point pt1, Point pt2 )
            : this( (PointF)pt1, (PointF)pt2 )
        {
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 点から決定できる線形な関数を作成します。
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <remarks>
        /// x座標が同じ点ならば、直線が決定できないため、ArgumentException を発生します。
        /// </remarks>
        public LinearFunction( PointF pt1, PointF pt2 )
        {
            // The test is exact, so two points whose x values differ only slightly still give a
            // very steep slope.
            if( pt1.X == pt2.X )
            {
                throw new System.ArgumentException();
            }
            // The subtraction is done in float before widening to double, so the slope carries
            // float rounding. Example: (1,3) and (2,5) give slope (3 − 5)/(1 − 2) = 2, then
            // intercept 3 − 2·1 = 1.
            this.Set( (double)( pt1.Y - pt2.Y ) / (double)( pt1.X - pt2.X ), pt1 );
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 点から決定できる線形な関数を作成します。
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <remarks>
        /// x座標が同じ点ならば、直線が決定できないため、ArgumentException を発生します。
        /// </remarks>
        public LinearFunction( PointD pt1, PointD pt2 )
        {
            if( pt1.X == pt2.X )
            {
                throw new System.ArgumentException();
            }
            // Same as the PointF version, but entirely in double.
            this.Set( ( pt1.Y - pt2.Y ) / ( pt1.X - pt2.X ), pt1 );
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 傾きと一点が指定された線形な関数を作成します。
        /// </summary>
        /// <param name="slope">傾き</param>
        /// <param name="pt">一点</param>
        /// <remarks>
        /// 点と傾きから直線は決定できます。
        /// </remarks>
        public LinearFunction( double slope, Point pt )
            : this( slope, (PointF)pt )
        {
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 傾きと一点が指定された線形な関数を作成します。
        /// </summary>
        /// <param name="slope">傾き</param>
        /// <param name="pt">一点</param>
        /// <remarks>
        /// 点と傾きから直線は決定できます。
        /// </remarks>
        public LinearFunction( double slope, PointF pt )
        {
            this.Set( slope, pt );
        }
        #endregion

        #region LinearFunctionコンストラクタ
        /// <summary>
        /// 傾きと一点が指定された線形な関数を作成します。
        /// </summary>
        /// <param name="slope">傾き</param>
        /// <param name="pt">一点</param>
        /// <remarks>
        /// 点と傾きから直線は決定できます。
        /// </remarks>
        public LinearFunction( double slope, PointD pt )
        {
            this.Set( slope, pt );
        }
        #endregion
        #endregion

        #region パブリックプロパティ

        #region 線形を意味する傾きの値を取得または設定します
        /// <summary>
        /// 線形を意味する傾きの値を取得または設定します
        /// </summary>
        public double Slope
        {
            get { return slope; }
            set { slope = value; }
        }
        #endregion

        #region Intercept
        /// <summary>
        /// 切片の値を取得または設定します
        /// </summary>
        public double Intercept
        {
            get { return intercept; }
            set { intercept = value; }
        }
        #endregion
        #endregion

        #region パブリック静的メソッド

        #region Calc
        /// <summary>
        /// 線形関数で指定された値yを求める
        /// </summary>
        /// <param name="x">x座標</param>
        /// <param name="slope">傾き</param>
        /// <param name="intercept">切片</param>
        /// <returns>y座標</returns>
        public static double Calc( double x, double slope, double intercept )
        {
            // This is the plain y = slope·x + intercept, which the instance Calc shares.
            return (slope * x + intercept);
        }
        #endregion
        #endregion

        #region CalcX メソッド
        /// <summary>
        /// 線形関数で指定されたx座標を求める
        /// </summary>
        /// <param name="y">y座標</param>
        /// <returns>指定したｙに対するx座標</returns>
        public double CalcX( double y )
        {
            // A horizontal line reaches either every x or no x for a given y, so there is no
            // single answer; the check is exact.
            if( slope == 0 )
            {
                throw new System.ArgumentException();
            }
            // Example: slope 2, intercept 1 and y = 5 give x = (5 − 1)/2 = 2.
            return ( y - this.intercept ) / this.slope;
        }

        public LinearFunction GetVerticalLine( Point pt )
        {
            return GetVerticalLine( ( PointF )pt );
        }

        public LinearFunction GetVerticalLine( PointF pt )
        {
            LinearFunction lf = null;

            // The perpendicular of a horizontal line is vertical and cannot be a LinearFunction,
            // so null is returned and callers must handle it. Example: slope 2 through (1,1) gives
            // slope −0.5 and intercept 1 + 0.5 = 1.5.
            if( this.slope != 0 )
            {
                lf = new LinearFunction( -1d / this.slope, pt );
            }

            return lf;
        }

        public LinearFunction GetVerticalLine( PointD pt )
        {
            LinearFunction lf = null;

            if( this.slope != 0 )
            {
                lf = new LinearFunction( -1d / this.slope, pt );
            }

            return lf;
        }
        #endregion

        #region GetIntersection　メソッド
        /// <summary>
        /// 線形関数の交点を求めます。
        /// </summary>
        /// <param name="f"></param>
        /// <returns>交点を返します。</returns>
        /// <remarks>
        /// 傾きが等しいとき(平行な線同士)は、関数例外を発生します。
        /// </remarks>
        public PointF GetIntersection( LinearFunction f )
        {
            // Equal slopes, meaning parallel or identical lines, throw; the comparison is exact.
            if( this.slope == f.slope )
            {
                //平行な直線は交わりません。
                throw new System.ArgumentException();
            }
            // Solves slope₁·x + b₁ = slope₂·x + b₂ for x. Example: y = x and y = −x + 4 give x =
            // (4 − 0)/(1 + 1) = 2 and y = 2. The result is rounded to float.
            double dx = ( f.intercept - this.intercept ) / ( this.slope - f.slope );
            double dy = this.Calc( dx );
            return new PointF( (float)dx, (float)dy );
        }

        public PointD GetIntersectionD( LinearFunction f )
        {
            if( this.slope == f.slope )
            {
                //平行な直線は交わりません。
                throw new System.ArgumentException();
            }
            // Same calculation, but returning PointD without the float rounding.
            double dx = ( f.intercept - this.intercept ) / ( this.slope - f.slope );
            double dy = this.Calc( dx );
            return new PointD( dx, dy );
        }
        #endregion

        #region GetIntersection メソッド
        /// <summary>
        /// 線形関数と四角形の交点を求めます。
        /// </summary>
        /// <param name="rect">指定されたRectangle構造体</param>
        /// <returns>線形関数y = a * x + bと四角形の交点</returns>
        /// <remarks>
        /// (1)交点が無い場合null、線分の端点を返す。
        /// ・交点が得られなかった場合は、最終的にnullが返される。
        /// (2)四角形の端点と線形関数の交点の衝突判定を、非構造的に総当たし、交点が求められたらそこで交点判定をやめて返す。
        /// (3)線形関数式のx値から、交点が求められた時のみ処理する。傾き無限大の垂直線には非対応。
        /// 　その代わり、傾き0の水平線の時には、Y値から点を作ってキャスティングする。
        /// </remarks>
        public PointF[] GetIntersection( Rectangle rect )
        {
            // The Rectangle converts to RectangleF and the float overload does the work.
            return this.GetIntersection( (RectangleF)rect );
        }

        /// <summary>
        /// 線形関数と四角形の交点を求めます。
        /// </summary>
        /// <param name="rect">指定されたRectangleF構造体</param>
        /// <returns>線形関数y = a * x + bと四角形の交点</returns>
        /// <remarks>
        /// (1)交点が無い場合null、線分の端点を返す。
        /// ・交点が得られなかった場合は、最終的にnullが返される。
        /// (2)四角形の端点と線形関数の交点の衝突判定を、非構造的に総当たし、交点が求められたらそこで交点判定をやめて返す。
        /// (3)線形関数式のx値から、交点が求められた時のみ処理する。傾き無限大の垂直線には非対応。
        /// 　その代わり、傾き0の水平線の時には、Y値から点を作ってキャスティングする。
        /// </remarks>
        public PointF[] GetIntersection( RectangleF rect )
        {
            List<PointF> lst = new List<PointF>();
            // A horizontal line crosses the left and right edges together when its height lies
            // within Top..Bottom, inclusive. For a positive height, Top is the smaller y.
            if( this.slope == 0 )
            {
                if( InRange( this.intercept, rect.Top, rect.Bottom ) )
                {
                    lst.Add( new PointF( rect.Left, (float)this.intercept ) );
                    lst.Add( new PointF( rect.Right, (float)this.intercept ) );
                }
            }
            else
            {
                // x = left のときのy値
                double dy = this.Calc( (double)rect.Left );
                // The left and right edges are checked first. The top and bottom edges are tried
                // only while fewer than two points have been found, and CalcX cannot throw there
                // because the slope is nonzero in this branch. Example: y = 2x − 5 in the
                // rectangle from (0,0) to (10,10) misses the left edge (y = −5) and the right edge
                // (y = 15), then meets the top at (2.5, 0) and the bottom at (7.5, 10).
                if( InRange( dy, rect.Top, rect.Bottom ) )
                {
                    lst.Add( new PointF( rect.Left, (float)dy ) );

                }

                // x = right のときのy値
                dy = this.Calc( (double)rect.Right );
                if( InRange( dy, rect.Top, rect.Bottom ) )
                {
                    lst.Add( new PointF( rect.Right, (float)dy ) );
                }

                // setした2点が取れなかったらもう1点を探す
                if( lst.Count != 2 )
                {
                    // y = top のときのx値
                    double dx = this.CalcX( rect.Top );
                    // The top crossing is kept only when its x lies between Left and Right.
                    if( InRange( dx, rect.Left, rect.Right ) )
                    {
                        lst.Add( new PointF( (float)dx, rect.Top ) );
                    }

                    if( lst.Count != 2 )
                    {
                        // y = bottom のときのx値
                        dx = this.CalcX( rect.Bottom );
                        if( InRange( dx, rect.Left, rect.Right ) )
                        {
                            lst.Add( new PointF( (float)dx, rect.Bottom ) );
                        }
                    }
                }
            }
            PointF[] ap = null;
            // No crossings give null rather than an empty array; otherwise one or two points come
            // back.
            if( lst.Count > 0 )
            {
                ap = lst.ToArray();
            }

            return ap;
        }
        #endregion

        #region GetIntersection2 メソッド
        /// <summary>
        /// 線形関数y = ax + b に対して、点(_cx, _cy)　半径_rのcercleをあてて交点を求めます。
        /// </summary>
        /// <param name="_center">円の中心</param>  
        /// <param name="_radius">円の半径</param>  
        public PointF[] GetIntersection( PointF _center, double _radius )
        {
            // 大文字のBはb - _cyつまり、線形関数の切片からｙ座標を引いたもの。
            double B = this.intercept - _center.Y;

            // 求解式
            double IBUNSI = Math.Pow( this.slope, 2d ) + 1d;
            // Substituting y = slope·x + intercept into (x − cx)² + (y − cy)² = r², with B =
            // intercept − cy, gives IBUNSI·x² + IRYOU·x + NEGA = 0; these are its three
            // coefficients.
            double IRYOU = ( this.slope * B - _center.X ) * 2d;
            double NEGA = Math.Pow( B, 2d ) + Math.Pow( (double)_center.X, 2d ) - Math.Pow( _radius, 2d );

            // 解の判定のために判別式を用いる。
            double KAISETTA = Math.Pow( IRYOU, 2d ) - 4d * IBUNSI * NEGA;



            // The sign of the discriminant picks the case: negative means no crossing, exactly
            // zero means a tangent point, and positive means two points. Math.Sign throws
            // ArithmeticException if KAISETTA is NaN.
            if( Math.Sign( KAISETTA ) < 0 )
            {
                // 交点が無いので、null
                return null;
            }
            else
            {
                if( Math.Sign( KAISETTA ) == 0 )
                {
                    //1点　接する時
                    double dx = -IRYOU / ( 2d * IBUNSI );
                    // The single root is −IRYOU/(2·IBUNSI). With doubles an exactly zero
                    // discriminant is rare, so near-tangent lines usually take one of the other
                    // branches.
                    double dy = this.Calc( dx );
                    return new PointF[] { new PointF( (float)dx, (float)dy ) };
                }
                else
                {
                    // 交点が2点のとき
                    // x値は圏内に2つ存在する

                    double dx0 = ( ( -IRYOU ) + Math.Sqrt( KAISETTA ) ) / ( 2d * IBUNSI );
                    // The + root comes first in the result. Example: the line y = 0 and a circle
                    // at (0,0) with radius 1 give IBUNSI = 1, IRYOU = 0, NEGA = −1 and
                    // discriminant 4, so x = ±1 and the points are (1,0) then (−1,0).
                    double dy0 = this.Calc( dx0 );


                    double dx1 = ( ( -IRYOU ) - Math.Sqrt( KAISETTA ) ) / ( 2d * IBUNSI );
                    double dy1 = this.Calc( dx1 );

                    return new PointF[] { new PointF( (float)dx0, (float)dy0 ),
                                          new PointF( (float)dx1, (float)dy1 ) };


                }
            }
        }
        #endregion

        #region 線形関数と点の間の距離を求める
        /// <summary>
        /// 線形関数と点の間の距離
        /// </summary>
        /// <param name="_point">点</param>
        /// <returns>関数と点の間の距離。</returns>
        public int GetDistance(Point _point)
        {
            // 水平線ではない場合
            if (this.Slope != 0)
            {
                // 垂線を求めます。
                LinearFunction perpendicular = this.GetVerticalLine(_point);

                // 関数の垂線の交点を求めます。
                PointF intersection = this.GetIntersection(perpendicular);

                // 指定点と関数の垂線の交点の差から距離を求めます。
                return (int)Math.Sqrt(Math.Pow(_point.X - intersection.X, 2d) + Math.Pow(_point.Y - intersection.Y, 2d));
            }
            else
            {
                // 水平線の場合は、切片のY値の差の絶対値が指定された点との距離
                return Math.Abs(_point.Y - (int)this.intercept);
            }
        }

        /// <summary>
        /// 線形関数と点の間の距離
        /// </summary>
        /// <param name="_point">点</param>
        /// <returns>関数と点の間の距離。</returns>
        public double GetDistance(PointD _point)
        {
            // 水平線ではない場合
            if (this.Slope != 0)
            {
                // 垂線を求めます。
                LinearFunction perpendicular = this.GetVerticalLine(_point);

                // 関数の垂線の交点を求めます。
                PointD intersection = this.GetIntersectionD(perpendicular);

                // 指定点と関数の垂線の交点の差から距離を求めます。
                return Math.Sqrt(Math.Pow(_point.X - intersection.X, 2d) + Math.Pow(_point.Y - intersection.Y, 2d));
            }
            else
            {
                // 水平線の場合は、切片のY値の差の絶対値が指定された点との距離
                return Math.Abs(_point.Y - this.intercept);
            }
        }
        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            // Returns a separate instance with the same slope and intercept.
            return new LinearFunction( this.slope, this.intercept );
        }

        #endregion

        #region IFunction メンバ

        public double Calc( double x )
        {
            return LinearFunction.Calc( x, this.slope, this.intercept );
        }

        #endregion

        #region Equals オーバーライド
        /// <summary>
        /// 等しいかどうかを判定します。
        /// </summary>
        /// <param name="obj">判定対象の別の Object</param>
        /// <returns></returns>
        public override bool Equals( object obj )
        {
            // Both values are compared exactly, so lines holding NaN never compare equal, not even
            // to themselves.
            if( obj != null && obj is LinearFunction )
            {
                LinearFunction f = (LinearFunction)obj;
                return ( ( f.slope == this.slope ) && ( f.intercept == this.intercept ) );
            }
            return false;
        }
        #endregion

        #region GetHashCode　オーバーライド
        /// <summary>
        /// ハッシュ コードを返します。
        /// </summary>
        /// <returns>ハッシュ コード。(Object.GetHashCodeを参照)。</returns>
        public override int GetHashCode()
        {
            // Based on slope and intercept, consistent with Equals.
            return unchecked( ( this.slope == 0d ? 0 : this.slope.GetHashCode() ) * 31
                + ( this.intercept == 0d ? 0 : this.intercept.GetHashCode() ) );
        }
        #endregion

        #region プライベートメソッド

        #region Set メソッド
        private void Set( double slope, PointF pt )
        {
            this.slope = slope;
            // The intercept is where the line through pt with this slope meets x = 0. Example:
            // slope 2 through (1,3) gives 3 − 2 = 1.
            this.intercept = pt.Y - this.slope * pt.X;
        }
        #endregion

        #region Set メソッド
        private void Set( double slope, PointD pt )
        {
            this.slope = slope;
            this.intercept = pt.Y - this.slope * pt.X;
        }
        #endregion

        #region InRange　メソッド
        /// <summary>
        /// 指定したdがdMin以上で、dMax以下であるかを調べます。
        /// </summary>
        /// <param name="d">値</param>
        /// <param name="dMin">最小値</param>
        /// <param name="dMax">最大値</param>
        /// <returns></returns>
        private bool InRange( double d, double dMin, double dMax )
        {
            // Both bounds are inclusive, so a crossing exactly at a corner or at an edge's end
            // counts.
            return ( ( d >= dMin ) && ( d <= dMax ) );
        }
        #endregion
        #endregion

        #region プライベート変数
        /// <summary>
        /// Every constructor overwrites both values, either through a chained constructor or
        /// through Set.
        /// </summary>
        private double slope = 1;
        private double intercept = 0;
        #endregion
    }
}
