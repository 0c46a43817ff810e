/*
 * A mutable double-precision 2D point that converts to an integer Point by rounding or flooring
 * and tests bounds inclusively. Empty (0, 0) and NaN act as two distinct sentinel values, and
 * value equality treats NaN coordinates as equal to each other.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 倍精度の座標点
    /// </summary>
    public struct PointD
    {
        private double x;
        private double y;

        /// <summary>
        /// 座標を指定して初期化する。
        /// </summary>
        public PointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// 原点(0, 0)
        /// </summary>
        public static PointD Empty
        {
            get { return new PointD(0.0, 0.0); }
        }

        /// <summary>
        /// 座標が求まらないことを表す点(NaN, NaN)
        /// </summary>
        public static PointD NaN
        {
            get { return new PointD(double.NaN, double.NaN); }
        }

        /// <summary>
        /// 原点(0, 0)か（未設定の点を表す）
        /// </summary>
        public bool IsEmpty
        {
            // A point that really lies at the origin also reports empty; the test cannot tell the
            // two apart.
            get { return this.x == 0.0 && this.y == 0.0; }
        }

        /// <summary>
        /// X, Y のどちらかがNaNか
        /// </summary>
        public bool IsNaN
        {
            get { return double.IsNaN(this.x) || double.IsNaN(this.y); }
        }

        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        /// <summary>
        /// 指定した量だけ平行移動する
        /// </summary>
        public void Offset(PointD offset)
        {
            this.x += offset.x;
            this.y += offset.y;
        }

        /// <summary>
        /// 四捨五入（0から遠い方へ丸める）した整数座標
        /// </summary>
        public Point Round()
        {
            // AwayFromZero sends halves outward: 2.5 gives 3 and -2.5 gives -3, where the default
            // banker's rounding would give 2 and -2.
            return new Point((int)Math.Round(this.x, MidpointRounding.AwayFromZero), (int)Math.Round(this.y, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// 切り捨てた整数座標
        /// </summary>
        public Point Floor()
        {
            // Floor moves negative values down: -0.5 gives -1, whereas a plain int cast would give
            // 0.
            return new Point((int)Math.Floor(this.x), (int)Math.Floor(this.y));
        }

        /// <summary>
        /// 矩形範囲内にあるか。右端・下端も範囲に含む。
        /// </summary>
        public bool Contained(Rectangle bounds)
        {
            // Both ends are inclusive: for a Rectangle at (0, 0) of size 10 x 10, the point (10,
            // 10) counts as inside.
            return bounds.Left <= this.x && this.x <= bounds.Right
                && bounds.Top <= this.y && this.y <= bounds.Bottom;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PointD))
            {
                return false;
            }
            PointD pt = (PointD)obj;
            // double.Equals, unlike ==, treats NaN as equal to NaN, so two NaN points compare
            // equal.
            return this.x.Equals(pt.x) && this.y.Equals(pt.y);
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ (this.y.GetHashCode() << 1);
        }

        public override string ToString()
        {
            return string.Format("{{X={0}, Y={1}}}", this.x, this.y);
        }
    }
}
