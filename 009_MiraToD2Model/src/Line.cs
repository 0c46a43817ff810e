/*
 * Represents a straight line by the coefficients of A·x + B·y + C = 0, built from two points, and
 * can solve for x or for y. Both two-point constructors use the same three cases. Vertical lines
 * get B = 0 and horizontal lines get A = 0, and GetY and GetX divide by these coefficients.
 */
namespace MiraTo.D2Model
{
    /// <summary>
    /// 直線を表現するためのクラスです。
    /// </summary>
    public class Line
    {
        #region パブリックコンストラクタ

        #region Lineコンストラクタ
        /// <summary>
        /// Leaves A, B and C at 0, which every point satisfies. The coefficients are then set
        /// through the properties, as Clone and Geometrical.CalculatePerpendicular do.
        /// </summary>
        public Line()
        {

        }
        #endregion

        #region Lineコンストラクタ
        /// <summary>
        /// 2つの点から直線の式を求める
        /// </summary>
        /// <param name="point1">1つめの点</param>
        /// <param name="point2">2つめの点</param>
        public Line( System.Drawing.Point point1, System.Drawing.Point point2  )
        {
            // Equal x values, including two identical points, give −x + x1 = 0.
            if( point1.X == point2.X )
            {
                this.A = -1;
                this.B = 0;
                this.C = point1.X;
            }
            else if( point1.Y == point2.Y )
            {
                // Equal y values give −y + y1 = 0.
                this.A = 0;
                this.B = -1;
                this.C = point1.Y;
            }
            else
            {
                // In the general case, A = Δy and B = −Δx form a normal vector, and C places
                // point1 on the line. Example: (0,0) and (2,2) give A = 2, B = −2, C = 0.
                this.A = point2.Y - point1.Y;
                this.B = point1.X - point2.X;
                this.C = (-this.A * point1.X - this.B * point1.Y);
            }
        }
        #endregion

        #region Lineコンストラクタ
        /// <summary>
        /// 2つの点から直線の式を求める
        /// </summary>
        /// <param name="point1">1つめの点</param>
        /// <param name="point2">2つめの点</param>
        public Line(PointD point1, PointD point2)
        {
            if (point1.X == point2.X)
            {
                this.A = -1;
                this.B = 0;
                this.C = point1.X;
            }
            else if (point1.Y == point2.Y)
            {
                this.A = 0;
                this.B = -1;
                this.C = point1.Y;
            }
            else
            {
                this.A = point2.Y - point1.Y;
                this.B = point1.X - point2.X;
                this.C = (-this.A * point1.X - this.B * point1.Y);
            }
        }
        #endregion

        #endregion

        #region パブリックプロパティ

        #region A プロパティ
        /// <summary>
        /// 直線の式の要素Aを取得または設定します。
        /// </summary>
        public double A
        {
            get { return _A; }
            set { _A = value; }
        }
        #endregion

        #region B プロパティ
        /// <summary>
        /// 直線の式の要素Bを取得または設定します。
        /// </summary>
        public double B
        {
            get { return _B; }
            set { _B = value; }
        }
        #endregion

        #region C プロパティ
        /// <summary>
        /// 直線の式の要素Cを取得または設定します。
        /// </summary>
        public double C
        {
            get { return _C; }
            set { _C = value; }
        }
        #endregion

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// y座標を指定して、x座標を求めます。
        /// </summary>
        /// <param name="y">y座標</param>
        /// <returns>直線上のx座標</returns>
        public double GetX( double y )
        {
            // For a horizontal line A is 0, so the double division yields infinity or NaN instead
            // of throwing.
            return -( _B * y + _C ) / _A;
        }

        /// <summary>
        /// x座標を指定して、y座標を求めます。
        /// </summary>
        /// <param name="x">x座標</param>
        /// <returns>直線上のy座標</returns>
        public double GetY( double x )
        {
            // Example: A = 2, B = −2, C = 0 gives GetY(1) = −(2 + 0)/(−2) = 1. A vertical line has
            // B = 0 and yields infinity or NaN.
            return -( _A * x + _C ) / _B;
        }
        #endregion

        #region privateメンバ変数
        private double _A = 0;
        private double _B = 0;
        private double _C = 0;
        #endregion

        #region publicメンバ関数
        /// <summary>
        /// Returns an independent Line with the same coefficients, so changing one does not affect
        /// the other.
        /// </summary>
        public Line Clone()
        {
            Line newone = new Line();
            newone.A = this.A;
            newone.B = this.B;
            newone.C = this.C;
            return newone;
        }
        #endregion
    }
}
