/*
 * A double-only line y = slope·x + intercept. It is built from a slope and an intercept, from a
 * slope and a point, or from two points with different x values; equal x values throw
 * ArgumentException. It evaluates y or x, builds the perpendicular through a point, and crosses
 * another line or a circle, returning PointD values without float rounding. Set is the one place
 * where the intercept is derived from a point.
 */
using System;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 直線を表現するためのクラスです。倍精度浮動小数点で動作する
    /// </summary>
    public class LinearFunctionD : IFunction, ICloneable
    {
        #region パブリックコンストラクタ

        #region LinearFunctionDコンストラクタ
        /// <summary>
        /// 傾き0、切片0の線形の関数を作成します。
        /// </summary>
        public LinearFunctionD()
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
        public LinearFunctionD( double slope, double intercept )
        {
            this.slope = slope;
            this.intercept = intercept;
        }
        #endregion

        #region LinearFunction2コンストラクタ
        /// <summary>
        /// 点から決定できる線形な関数を作成します。
        /// </summary>
        /// <param name="pt1">点1</param>
        /// <param name="pt2">点2</param>
        /// <remarks>
        /// x座標が同じ点ならば、直線が決定できないため、ArgumentException を発生します。
        /// </remarks>
        public LinearFunctionD( PointD pt1, PointD pt2 )
        {
            // The x test is exact. Two points with equal x, including identical points, cannot
            // define a non-vertical line.
            if( pt1.X == pt2.X )
            {
                throw new System.ArgumentException();
            }
            // The slope is Δy/Δx, and Set then derives the intercept from pt1. Example: (1,3) and
            // (2,5) give slope 2 and intercept 1.
            this.Set( ( pt1.Y - pt2.Y ) / ( pt1.X - pt2.X ), pt1 );
        }
        #endregion

        #region LinearFunction2コンストラクタ
        /// <summary>
        /// 傾きと一点が指定された線形な関数を作成します。
        /// </summary>
        /// <param name="slope">傾き</param>
        /// <param name="pt">一点</param>
        /// <remarks>
        /// 点と傾きから直線は決定できます。
        /// </remarks>
        public LinearFunctionD( double slope, PointD pt )
        {
            this.Set( slope, pt );
        }
        #endregion
        #endregion

        #region パブリックプロパティ
        # region 線形を意味する傾きの値を取得または設定します
        /// <summary>
        /// 線形を意味する傾きの値を取得または設定します
        /// </summary>
        public double Slope
        {
            get { return this.slope; }
            set { this.slope = value; }
        }
        #endregion

        #region Intercept

        /// <summary>
        /// 切片の値を取得または設定します
        /// </summary>
        public double Intercept
        {
            get { return this.intercept; }
            set { this.intercept = value; }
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
            // Computes y = slope·x + intercept; the instance Calc delegates here.
            return ( slope * x + intercept );
        }
        #endregion
        #endregion

        #region パブリックメソッド

        #region CalcX メソッド
        /// <summary>
        /// 線形関数で指定されたx座標を求める
        /// </summary>
        /// <param name="y">y座標</param>
        /// <returns>指定したｙに対するx座標</returns>
        public double CalcX( double y )
        {
            // A horizontal line has no single x for a given y, so the call throws.
            if( this.slope == 0 )
            {
                throw new System.ArgumentException();
            }
            return ( y - this.intercept ) / this.slope;
        }

        public LinearFunctionD GetVerticalLine( PointD pt )
        {
            LinearFunctionD lf = null;

            // The perpendicular of a horizontal line is vertical, so null is returned instead.
            // Example: slope 2 through (1,1) gives slope −0.5 and intercept 1.5.
            if( this.slope != 0 )
            {
                lf = new LinearFunctionD( -1d / this.slope, pt );
            }

            return lf;
        }
        #endregion

        #region GetIntersection2　メソッド
        /// <summary>
        /// 線形関数の交点を求めます。
        /// </summary>
        /// <param name="f"></param>
        /// <returns>交点を返します。</returns>
        /// <remarks>
        /// 傾きが等しいとき(平行な線同士)は、関数例外を発生します。
        /// </remarks>
        public PointD GetIntersection( LinearFunctionD f )
        {
            // Exactly equal slopes mean parallel or identical lines, and these throw.
            if( this.slope == f.slope )
            {
                //平行な直線は交わりません。
                throw new System.ArgumentException();
            }
            // Solves slope·x + intercept = f.slope·x + f.intercept for x. Example: y = x and y =
            // −x + 4 meet at x = 4/2 = 2, y = 2.
            double dX = ( f.intercept - this.intercept ) / ( this.slope - f.slope );
            double dY = this.Calc( dX );
            return new PointD( dX, dY );
        }
        #endregion

        #region GetIntersection2 メソッド
        /// <summary>
        /// 線形関数y = ax + b に対して、点(_cx, _cy)　半径_rのcercleをあてて交点を求めます。
        /// </summary>
        /// <param name="_center">円の中心</param>  
        /// <param name="_radius">円の半径</param>  
        /// <returns></returns>
        public PointD[] GetIntersection( PointD _center, double _radius )
        {
            // 大文字のB
            double iB = this.intercept - _center.Y;

            // 求解式
            double IBUNSI = Math.Pow( this.slope, 2d ) + 1d;
            // These are the coefficients of IBUNSI·x² + IRYOU·x + NEGA = 0, obtained by putting y
            // = slope·x + intercept into (x − cx)² + (y − cy)² = r², with iB = intercept − cy.
            double IRYOU = ( this.slope * iB - _center.X ) * 2d;
            double NEGA = Math.Pow( iB, 2d ) + Math.Pow( _center.X, 2d ) - Math.Pow( _radius, 2d );

            // ルートの中の式
            double KAISETTA = Math.Pow( IRYOU, 2d ) - 4d * IBUNSI * NEGA;



            // A negative discriminant means the line misses the circle, so null is returned.
            // Math.Sign throws ArithmeticException when KAISETTA is NaN.
            if( Math.Sign( KAISETTA ) < 0 )
            {
                // 交点が無いので、null
                return null;
            }
            else
            {
                double dx, dy;
                // Only an exactly zero discriminant counts as tangent and gives a one-point array.
                if( Math.Sign( KAISETTA ) == 0 )
                {
                    //1点　接する時
                    dx = -IRYOU / ( 2d * IBUNSI );
                    dy = this.Calc( dx );
                    return new PointD[] { new PointD( dx, dy ) };
                }
                else
                {
                    // 交点が2点のとき
                    // x値は圏内に2つ存在する

                    double dx0 = ( ( -IRYOU ) + Math.Sqrt( KAISETTA ) ) / ( 2d * IBUNSI );
                    // The + root comes first. Example: y = 0 with center (0,0) and radius 1 gives
                    // discriminant 4 and the points (1,0) then (−1,0).
                    double dy0 = this.Calc( dx0 );


                    double dx1 = ( ( -IRYOU ) - Math.Sqrt( KAISETTA ) ) / ( 2d * IBUNSI );
                    double dy1 = this.Calc( dx1 );

                    return new PointD[] { new PointD( dx0, dy0 ),
                                          new PointD( dx1, dy1 ) };


                }
            }
        }
        #endregion
        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            // Returns a new instance with the same slope and intercept.
            return new LinearFunctionD( this.slope, this.intercept );
        }

        #endregion

        #region IFunction メンバ

        public double Calc( double x )
        {
            return LinearFunctionD.Calc( x, this.slope, this.intercept );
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
            if( obj != null && obj is LinearFunctionD )
            {
                LinearFunctionD f = (LinearFunctionD)obj;
                // Both fields must be exactly equal; NaN values never compare equal.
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
        /// <summary>
        /// Pointで渡された点で線形関数を確定する
        /// </summary>
        /// <param name="slope"></param>
        /// <param name="pt"></param>
        private void Set( double slope, PointD pt )
        {
            this.slope = slope;
            // The intercept is pt.Y − slope·pt.X, the line's y at x = 0.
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
            return ( ( d >= dMin ) && ( d <= dMax ) );
        }
        #endregion
        #endregion

        #region プライベート変数
        /// <summary>
        /// Each constructor sets both fields, so these initial values are always replaced.
        /// </summary>
        private double slope = 1;
        private double intercept = 0;
        #endregion
    }
}
