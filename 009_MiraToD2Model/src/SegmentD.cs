/*
 * Double-precision segment between two points, with orientation tests, slope, and rectangle tests
 * built on Clip, a Liang-Barsky clipper also used by the double line ROI. A segment is empty when
 * its ends are equal, so Empty and any zero-length segment count as empty. Clip keeps the
 * direction from p1 to p2 and returns inside endpoints exactly, so an uncut segment compares equal
 * to its input.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model
{
    /// <summary>
    /// 倍精度の線分
    /// </summary>
    public struct SegmentD
    {
        private PointD point1;
        private PointD point2;

        /// <summary>
        /// 値を初期化
        /// </summary>
        public SegmentD(double x1, double y1, double x2, double y2)
        {
            point1 = new PointD(x1, y1);
            point2 = new PointD(x2, y2);
        }

        public SegmentD(PointD p1, PointD p2)
        {
            point1 = p1;
            point2 = p2;
        }

        /// <summary>
        /// 空データ
        /// </summary>
        public static SegmentD Empty
        {
            get
            {
                return new SegmentD(0, 0, 0, 0);
            }
        }

        public PointD Point1
        {
            get { return point1; }
            set { point1 = value; }
        }

        public PointD Point2
        {
            get { return point2; }
            set { point2 = value; }
        }

        /// <summary>
        /// 両端が一致する線分は空
        /// </summary>
        public bool IsEmpty
        {
            get { return point1.Equals(point2); }
        }

        /// <summary>
        /// 水平方向の判定
        /// </summary>
        public bool IsHorizontal
        {
            // Exact comparison; an empty segment is both horizontal and vertical.
            get { return point1.Y == point2.Y; }
        }

        /// <summary>
        /// 垂直方向の判定
        /// </summary>
        public bool IsVertical
        {
            get { return point1.X == point2.X; }
        }

        /// <summary>
        /// 矩形範囲（端を含む）と交差するか。両端が一致する線分は交差しない。
        /// </summary>
        public bool IntersectsWith(RectangleD rect)
        {
            // A single point is never reported as intersecting, even inside the rectangle,
            // although Clip alone would accept it.
            if (this.IsEmpty)
            {
                return false;
            }
            PointD c1;
            PointD c2;
            return Clip(point1, point2, rect.Left, rect.Top, rect.Right, rect.Bottom, out c1, out c2);
        }

        /// <summary>
        /// 矩形範囲（右端・下端を含む）の外にある端点を、線分に沿って矩形の縁まで戻す。
        /// 線分が矩形と交わらないときは変えない。
        /// </summary>
        public void Extend(Rectangle rect)
        {
            PointD c1;
            PointD c2;
            // The Rectangle's Right and Bottom are X+Width and Y+Height, so the limit lies one
            // past the last pixel. Ends only move toward each other, and a segment wholly inside
            // is left exactly as it was.
            if (Clip(point1, point2, rect.Left, rect.Top, rect.Right, rect.Bottom, out c1, out c2))
            {
                point1 = c1;
                point2 = c2;
            }
        }

        /// <summary>
        /// 線分 p1-p2 のうち矩形 [left, right] x [top, bottom] に含まれる部分を求める（Liang-Barsky）。
        /// 向きは p1 から p2 のまま。矩形内の端点はそのままの値になる。
        /// </summary>
        internal static bool Clip(PointD p1, PointD p2, double left, double top, double right, double bottom, out PointD c1, out PointD c2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double t0 = 0.0;
            double t1 = 1.0;
            c1 = PointD.NaN;
            c2 = PointD.NaN;

            // Each (p, q) pair is one edge: left, right, top, bottom. p < 0 means the segment
            // enters through that edge, so q/p raises the start t0. p > 0 means it leaves, so q/p
            // lowers the end t1.
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { p1.X - left, right - p1.X, p1.Y - top, bottom - p1.Y };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0.0)
                {
                    // 縁に平行：外側にあれば交わらない
                    if (q[i] < 0.0)
                    {
                        return false;
                    }
                    continue;
                }
                double t = q[i] / p[i];
                if (p[i] < 0.0)
                {
                    t0 = Math.Max(t0, t);
                }
                else
                {
                    t1 = Math.Min(t1, t);
                }
                // Once the entry passes the exit, no part lies inside. Example: (-5,5)-(15,5)
                // against 0..10 gives t0 0.25 and t1 0.75, so c1 (0,5) and c2 (10,5). The top and
                // bottom edges are skipped because dy is 0 and q is positive.
                if (t0 > t1)
                {
                    return false;
                }
            }
            // Untouched parameters return the original ends, so rounding cannot shift a point
            // already inside. A corner touch makes t0 equal t1 and gives two equal points.
            c1 = (t0 == 0.0) ? p1 : new PointD(p1.X + dx * t0, p1.Y + dy * t0);
            c2 = (t1 == 1.0) ? p2 : new PointD(p1.X + dx * t1, p1.Y + dy * t1);
            return true;
        }

        /// <summary>
        /// 線分の傾き(dy / dx)。垂直の線分では無限大かNaNになる。
        /// </summary>
        public double CalcurateDelta()
        {
            // Example: (0,0)-(2,1) gives 0.5.
            return (point2.Y - point1.Y) / (point2.X - point1.X);
        }
    }
}
