/*
 * Represents a plane as Ax + By + Cz = D, built from given coefficients, from three points through
 * their normal, or from four or more points by a least-squares fit of z over x and y. The
 * coefficients change only during construction, through Initialize, SetPlane and Approximation.
 * IntersectLine and GetNearPosOnPlane rebuild a point on the plane as (A·D, B·D, C·D), which
 * satisfies the equation when (A, B, C) has length 1. The DataMember attributes let DataContract
 * serialization store all four coefficients.
 */
using System.Collections.Generic;
using System.Linq;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 平面を表現するクラス
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class Plane
    {
        [System.Runtime.Serialization.DataMember]
        private double a = 0.0;
        [System.Runtime.Serialization.DataMember]
        private double b = 0.0;
        [System.Runtime.Serialization.DataMember]
        private double c = 0.0;
        [System.Runtime.Serialization.DataMember]
        private double d = 0.0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Plane()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="v1">点</param>
        /// <param name="v2">点</param>
        /// <param name="v3">点</param>
        public Plane(Vector3D v1, Vector3D v2, Vector3D v3)
            : base()
        {
            // Exactly three points define the plane directly through their polygon normal, so a
            // plane parallel to the z axis is still represented unless the points are collinear.
            this.Initialize(v1, v2, v3);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="points">点群</param>
        public Plane(List<Vector3D> points)
            : base()
        {
            // Points whose Z is NaN are dropped before counting. Five points with two NaN heights
            // therefore take the exact three-point path, and fewer than three usable points throw.
            var pts = points.Where(p => !double.IsNaN(p.Z)).ToList();
            if (pts.Count < 3)
            {
                throw new System.Exception();
            }
            else if (pts.Count == 3)
            {
                Initialize(pts[0], pts[1], pts[2]);
            }
            else
            {
                // The fit treats z as a function of x and y, so points spread within a vertical
                // plane leave its equations singular.
                Initialize(pts);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="a">Ax+By+Cz=DのA</param>
        /// <param name="b">Ax+By+Cz=DのB</param>
        /// <param name="c">Ax+By+Cz=DのC</param>
        /// <param name="d">Ax+By+Cz=DのD</param>
        public Plane(double a, double b, double c, double d)
            : base()
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        /// <summary>
        /// A係数
        /// </summary>
        public double CoeffA
        {
            get { return this.a; }
        }

        /// <summary>
        /// B係数
        /// </summary>
        public double CoeffB
        {
            get { return this.b; }
        }

        /// <summary>
        /// C係数
        /// </summary>
        public double CoeffC
        {
            get { return this.c; }
        }

        /// <summary>
        /// D係数
        /// </summary>
        public double CoeffD
        {
            get { return this.d; }
        }

        /// <summary>
        /// 平面の方程式(Ax+By+Cz=D)の係数A・B・C・Dを取得する。
        /// </summary>
        public void GetFunction(out double a, out double b, out double c, out double d)
        {
            a = this.a;
            b = this.b;
            c = this.c;
            d = this.d;
        }

        /// <summary>
        /// 線分と平面の交点を取得する
        /// </summary>
        /// <param name="vA">視点</param>
        /// <param name="vB">任意の点</param>
        /// <returns>交点</returns>
        public Vector3D IntersectLine(Vector3D vA, Vector3D vB)
        {
            Vector3D org = new Vector3D(this.a * this.d, this.b * this.d, this.c * this.d);
            Vector3D AP = org - vA;
            Vector3D BP = org - vB;
            // Gives each endpoint's offset from the plane along the normal. Magnitudes below 1e-06
            // are snapped to zero, so an endpoint lying on the plane tests as exactly on it.
            double nAP = AP.X * this.a + AP.Y * this.b + AP.Z * this.c;
            double nBP = BP.X * this.a + BP.Y * this.b + BP.Z * this.c;
            if (System.Math.Abs(nAP) < 1e-06)
            {
                nAP = 0.0;
            }
            if (System.Math.Abs(nBP) < 1e-06)
            {
                nBP = 0.0;
            }
            // With both endpoints on the plane, the segment lies in it and has no single crossing
            // point.
            if ((nAP == 0.0) && (nBP == 0.0))
            {
                return null;
            }
            // Returns null when both endpoints sit strictly on the same side. Only a sign change,
            // or one endpoint on the plane, passes, so this tests the segment from vA to vB, not
            // the infinite line.
            if (!((nAP >= 0.0) && (nBP <= 0.0)) && !((nAP <= 0.0) && (nBP >= 0.0)))
            {
                return null;
            }
            Vector3D wAB = vB - vA;
            // Fraction of the way from vA to vB where the offset reaches zero. Example: plane z =
            // 0 (A=B=0, C=1, D=0), vA = (0,0,2), vB = (0,0,-1) give nAP = -2, nBP = 1 and t = 2/3,
            // so the result is (0,0,0).
            double t = System.Math.Abs(nAP) / (System.Math.Abs(nAP) + System.Math.Abs(nBP));
            double x0 = vA.X + wAB.X * t;
            double y0 = vA.Y + wAB.Y * t;
            double z0 = vA.Z + wAB.Z * t;
            return new Vector3D(x0, y0, z0);
        }
        /// <summary>
        /// 指定された位置から最も近いPlane上の位置を取得する
        /// </summary>
        /// <param name="pos">対象位置</param>
        /// <returns>Plane位置</returns>
        public Vector3D GetNearPosOnPlane(Vector3D pos)
        {
            Vector3D normal = new Vector3D(this.a, this.b, this.c);
            Vector3D org = new Vector3D(this.a * this.d, this.b * this.d, this.c * this.d);
            return GetNearPosOnPlane(pos, org, normal);
        }

        /// <summary>
        /// 指定した平面上の最短点を返す
        /// </summary>
        private Vector3D GetNearPosOnPlane(Vector3D A, Vector3D P, Vector3D N)
        {
            // Subtracts N scaled by N·(A - P), which gives the perpendicular foot of A only when N
            // has length 1.
            Vector3D PA = A - P;
            double nPA = Vector3D.InnerProduct(N, PA);
            return new Vector3D(A.X - N.X * nPA, A.Y - N.Y * nPA, A.Z - N.Z * nPA);
        }

        private void Initialize(Vector3D v1, Vector3D v2, Vector3D v3)
        {
            Vector3D normal = Vector3D.CreatePolygonNormal(v1, v2, v3);
            this.SetPlane(v1, normal);
        }

        private void SetPlane(Vector3D p, Vector3D normal)
        {
            // D is the normal dotted with a point on the plane, so p satisfies the equation
            // exactly.
            double innerProduct = Vector3D.InnerProduct(p, normal);
            this.a = normal.X;
            this.b = normal.Y;
            this.c = normal.Z;
            this.d = innerProduct;
        }

        /// <summary>
        /// 最小二乗法
        /// </summary>
        private void Initialize(List<Vector3D> points)
        {
            double m = 0;
            double n = 0;
            double p = 0;
            Approximation(points, out m, out n, out p);

            // The fit gives z = m x + n y + p, rewritten as m x + n y - z = -p. Example: (0,0,1),
            // (1,0,3), (0,1,2), (1,1,4) fit z = 2x + y + 1, giving the direction (2, 1, -1) and D
            // = -1.
            double tempA = m;
            double tempB = n;
            double tempC = -1;
            double tempD = -p;

            Vector3D temp = new Vector3D(tempA, tempB, tempC);
            Vector3D normal = Vector3D.UnitVector(temp);

            a = normal.X;
            b = normal.Y;
            c = normal.Z;
            // D is scaled by normal.Z / temp.Z, the factor that took the Z component (always -1)
            // to its new value, so the equation keeps the same solutions.
            d = tempD * (normal.Z / temp.Z);
        }

        /// <summary>
        /// 近似式（平面の方程式）
        /// </summary>
        private void Approximation(List<Vector3D> points, out double ca, out double cb, out double cc)
        {
            // tmpa collects the normal-equation sums of x², xy, x, y², y and the point count; tmpb
            // collects the sums of xz, yz and z.
            double[,] tmpa = new double[3, 3];
            double[,] tmpa_ = new double[3, 3];
            double[,] tmpb = new double[3, 1];
            double[,] tmpSolve = new double[3, 1];
            for (int i = 0; i < points.Count; i++)
            {
                tmpa[0, 0] += points[i].X * points[i].X;
                tmpa[0, 1] += points[i].X * points[i].Y;
                tmpa[0, 2] += points[i].X;
                tmpa[1, 0] += points[i].X * points[i].Y;
                tmpa[1, 1] += points[i].Y * points[i].Y;
                tmpa[1, 2] += points[i].Y;
                tmpa[2, 0] += points[i].X;
                tmpa[2, 1] += points[i].Y;
                tmpa[2, 2] = points.Count;

                tmpb[0, 0] += points[i].X * points[i].Z;
                tmpb[1, 0] += points[i].Y * points[i].Z;
                tmpb[2, 0] += points[i].Z;
            }

            // tmpa_ starts as the identity and receives every row operation applied to tmpa, so it
            // ends as tmpa's inverse.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    tmpa_[i, j] = (i == j) ? 1 : 0;
                }
            }

            // Gauss-Jordan elimination without row swaps: each row is divided by its diagonal,
            // then that column is cleared from the other rows. A zero diagonal, for example when
            // every point has x = 0, makes tmp infinite and the results non-finite.
            for (int i = 0; i < 3; i++)
            {
                double tmp = 1 / tmpa[i, i];
                for (int j = 0; j < 3; j++)
                {
                    tmpa[i, j] *= tmp;
                    tmpa_[i, j] *= tmp;
                }
                for (int j = 0; j < 3; j++)
                {
                    if (i != j)
                    {
                        tmp = tmpa[j, i];
                        for (int k = 0; k < 3; k++)
                        {
                            tmpa[j, k] -= tmpa[i, k] * tmp;
                            tmpa_[j, k] -= tmpa_[i, k] * tmp;
                        }
                    }
                }
            }

            //! 係数行列Tと定数ベクトルbを掛けて連立方程式の解を求める: x = T b
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 1; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        tmpSolve[i, j] += tmpa_[i, k] * tmpb[k, j];
                    }
                }
            }

            // The solution entries are m, n and p of z = m x + n y + p.
            ca = tmpSolve[0, 0];
            cb = tmpSolve[1, 0];
            cc = tmpSolve[2, 0];
        }
    }
}
