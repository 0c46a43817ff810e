/*
 * Mutable double-precision 3D point, also used as a vector through Length, scalar multiplication,
 * addition, Normalize, and cross and dot products. It has no empty flag: IsEmpty means all three
 * coordinates are exactly zero.
 */
using System;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 倍精度の3次元座標
    /// </summary>
    public struct Point3D
    {
        private double x;
        private double y;
        private double z;

        public Point3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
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

        public double Z
        {
            get { return this.z; }
            set { this.z = value; }
        }

        /// <summary>
        /// 全座標が0か
        /// </summary>
        public bool IsEmpty
        {
            get { return this.x == 0.0 && this.y == 0.0 && this.z == 0.0; }
        }

        /// <summary>
        /// 原点からの長さ
        /// </summary>
        public double Length
        {
            // Square root of the dot product with itself, e.g. (3,0,4) gives 5.
            get { return Math.Sqrt(DotProduct(this, this)); }
        }

        public static Point3D operator +(Point3D p1, Point3D p2)
        {
            return new Point3D(p1.x + p2.x, p1.y + p2.y, p1.z + p2.z);
        }

        /// <summary>
        /// スカラー倍
        /// </summary>
        public Point3D Multiple(double value)
        {
            // Returns a new value and leaves this one unchanged, unlike Normalize.
            return new Point3D(this.x * value, this.y * value, this.z * value);
        }

        /// <summary>
        /// 長さを1にする。長さ0のときは変えない。
        /// </summary>
        public void Normalize()
        {
            double length = this.Length;
            // A zero vector would divide 0 by 0 into NaN, so it is left as is. Example: (3,0,4)
            // has length 5 and becomes (0.6,0,0.8). The change is made in place, so calling it on
            // a copy leaves the original untouched.
            if (length == 0.0)
            {
                return;
            }
            this.x /= length;
            this.y /= length;
            this.z /= length;
        }

        /// <summary>
        /// 外積
        /// </summary>
        public static Point3D CrossProduct(Point3D p1, Point3D p2)
        {
            // Right-handed: (1,0,0) × (0,1,0) gives (0,0,1), and swapping the arguments flips the
            // sign.
            return new Point3D(p1.y * p2.z - p1.z * p2.y,
                               p1.z * p2.x - p1.x * p2.z,
                               p1.x * p2.y - p1.y * p2.x);
        }

        /// <summary>
        /// 内積
        /// </summary>
        public static double DotProduct(Point3D p1, Point3D p2)
        {
            return p1.x * p2.x + p1.y * p2.y + p1.z * p2.z;
        }
    }
}
