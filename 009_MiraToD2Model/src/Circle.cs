/*
 * Holds a circle as a center and a radius, and builds one from sample points. Exactly three points
 * go to Geometrical.Calculate3PointsCircle for the circle through them; more points go to
 * ApproximateCircleCalculator for a least-squares fit. Any failure, too few points, or arrays of
 * different lengths leave the radius NaN, which IsEmpty reports as an empty circle. Equals treats
 * any two empty circles as equal, even when their stored centers differ.
 */
using System;
using System.Linq;

namespace MiraTo.D2Model
{
    public struct Circle
    {
        #region パブリック静的プロパティ
        /// <summary>
        /// 空の円を取得します。
        /// </summary>
        public static Circle Empty
        {
            // Only the radius is set; a NaN radius alone is enough for IsEmpty to return true.
            get { return new Circle() { radius = Double.NaN, }; }
        }
        #endregion

        #region パブリック静的メソッド

        #region Euqals(2) メソッド
        /// <summary>
        /// 2つのCircle構造体が等しいかどうかを判定します。
        /// </summary>
        /// <param name="a">判定対象のCircle構造体</param>
        /// <param name="b">判定対象のCircle構造体</param>
        /// <returns>2つのCircle構造体が等しければ真。等しくなければ、偽。</returns>
        public static bool Equals( Circle a, Circle b )
        {
            // 空の型か？
            if( a.IsEmpty != b.IsEmpty )
            {
                return false;
            }
            if( a.IsEmpty && b.IsEmpty )
            {
                return true;
            }

            // 中心点が等しいか？
            if( !PointD.Equals( a.Center, b.Center ) )
            {
                return false;
            }
            // 半径が等しいか？
            if( a.Radius != b.Radius )
            {
                // Radii are compared exactly, with no tolerance.
                return false;
            }

            return true;
        }
        #endregion

        #endregion

        #region コンストラクタ(1)
        /// <summary>
        /// 座標位置配列からCircle構造体を初期化します。
        /// </summary>
        /// <param name="elements">PointD配列</param>
        public Circle( PointD[] elements )
            : this( elements.Select( e => e.X ).ToArray(), elements.Select( e => e.Y ).ToArray() )
        {
        }
        #endregion

        #region コンストラクタ(2)
        /// <summary>
        /// 座標位置配列からCircle構造体を初期化します。
        /// </summary>
        /// <param name="xElements">X座標の配列</param>
        /// <param name="yElements">Y座標の配列</param>
        public Circle( double[] xElements, double[] yElements )
        {
            // A struct constructor must assign every field before any return, so both fields get
            // their empty values before the early exits.
            this.center = PointD.Empty;
            this.radius = Double.NaN;

            // 点の数が足りないならば、空の型にする
            if( ( xElements.Length < 3 ) || ( xElements.Length != yElements.Length ) )
            {
                // 何もしない
                return;
            }

            // 点の数が3つならば、
            if( xElements.Length == 3 )
            {
                // The results land in locals first, so the fields keep their empty values when
                // Calculate3PointsCircle fails and sets its outputs to NaN.
                PointD center;
                double radius;

                // 3点で円を近似する
                bool result = Geometrical.Calculate3PointsCircle( new PointD( xElements[0], yElements[0] ),
                                                                  new PointD( xElements[1], yElements[1] ),
                                                                  new PointD( xElements[2], yElements[2] ),
                                                                  out center,
                                                                  out radius );
                // 近似に成功したならば、
                if( result == true )
                {
                    // 近似結果を代入する
                    this.center = center;
                    this.radius = radius;
                }
            }
            else
            {
                // 3点を超えるならば
                // 最小二乗法で円近似する
                ApproximateCircleCalculator approximateCircleCalculator = new ApproximateCircleCalculator();

                // LeastSQMforArc overwrites these values. On failure it sets all three to 0 and
                // returns false, so the fields stay empty.
                double cx = Double.NaN;
                double cy = Double.NaN;
                double cr = Double.NaN;
                // 近似に成功したならば、
                if( approximateCircleCalculator.LeastSQMforArc( xElements, yElements, ref cx, ref cy, ref cr ) == true )
                {
                    // 近似結果を代入する
                    this.center = new PointD( cx, cy );
                    // A fitted radius of 0 would still make IsEmpty true.
                    this.radius = cr;
                }
            }
        }
        #endregion

        #region パブリックプロパティ

        #region IsEmpty プロパティ
        /// <summary>
        /// この円が空か否かを表す値を取得します。
        /// </summary>
        public bool IsEmpty
        {
            get {
                // NaN <= 0 is false, so a NaN radius passes this test and needs the separate check
                // below.
                if (radius <= 0) return true;
                if (center.IsNaN) return true;
                if (Double.IsNaN(radius) == true) return true;
                return false;
            }
        }
        #endregion

        #region Center プロパティ
        /// <summary>
        /// この円の中心位置を取得または設定します。
        /// </summary>
        public PointD Center
        {
            get { return this.center; }
            set { this.center = value; }
        }
        #endregion

        #region Radius プロパティ
        /// <summary>
        /// この円の半径を取得します。
        /// </summary>
        public double Radius
        {
            get { return this.radius; }
            // The setter accepts any value; setting 0, a negative number or NaN makes the circle
            // empty.
            set { this.radius = value; }
        }
        #endregion

        #endregion

        #region 非パブリックフィールド

        private PointD center;
        private double radius;

        #endregion

    }
}
