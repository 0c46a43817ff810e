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

        public override bool Equals(object obj)
        {
            if (!(obj is PointD))
            {
                return false;
            }
            PointD pt = (PointD)obj;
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
