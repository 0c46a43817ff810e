/*
 * Immutable 3D vector class: every operator returns a new instance, and no member changes an
 * existing one. The * operator is the cross product, not a scalar product, and InnerProduct is the
 * dot product; both feed UnitVector and the triangle normal. As a class, a null operand throws
 * when its fields are read.
 */
using System;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 3次元のベクトル（位置ベクトルとしても使用する）
    /// </summary>
    public class Vector3D
    {
        private double x;
        private double y;
        private double z;

        public Vector3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double X
        {
            get { return this.x; }
        }

        public double Y
        {
            get { return this.y; }
        }

        public double Z
        {
            get { return this.z; }
        }

        public static Vector3D operator +(Vector3D v1, Vector3D v2)
        {
            return new Vector3D(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
        }

        public static Vector3D operator -(Vector3D v1, Vector3D v2)
        {
            return new Vector3D(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
        }

        /// <summary>
        /// 外積
        /// </summary>
        public static Vector3D operator *(Vector3D v1, Vector3D v2)
        {
            return new Vector3D(v1.y * v2.z - v1.z * v2.y,
                                v1.z * v2.x - v1.x * v2.z,
                                v1.x * v2.y - v1.y * v2.x);
        }

        /// <summary>
        /// 内積
        /// </summary>
        public static double InnerProduct(Vector3D v1, Vector3D v2)
        {
            return v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;
        }

        /// <summary>
        /// 長さ1のベクトル。長さ0のベクトルはそのままの値を返す。
        /// </summary>
        public static Vector3D UnitVector(Vector3D v)
        {
            double length = Math.Sqrt(InnerProduct(v, v));
            if (length == 0.0)
            {
                // A zero vector cannot be divided by its length, so a copy is returned; callers
                // get a new object either way.
                return new Vector3D(v.x, v.y, v.z);
            }
            return new Vector3D(v.x / length, v.y / length, v.z / length);
        }

        /// <summary>
        /// 3点 v1, v2, v3 の面の単位法線ベクトル((v2 - v1) × (v3 - v1))
        /// </summary>
        public static Vector3D CreatePolygonNormal(Vector3D v1, Vector3D v2, Vector3D v3)
        {
            // Right-handed: (0,0,0), (1,0,0), (0,1,0) give (0,0,1). Reversing the point order
            // flips the normal, and collinear or repeated points give the zero vector.
            return UnitVector((v2 - v1) * (v3 - v1));
        }
    }
}
