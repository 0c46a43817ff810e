/*
 * Double-precision line segment used as a line ROI, with helpers for direction vector, length,
 * translation, rotation through PointUtility.Rotate, the angle between two lines, the crossing of
 * their infinite extensions, and clipping to a rectangle through SegmentD.Clip. Emptiness is a
 * separate flag that only Empty sets; it is not derived from the points. As a struct, Translate
 * and Rotate change only the copy they are called on.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 倍精度の線分ROI
    /// </summary>
    public struct LineRoiD
    {
        private PointD start;
        private PointD end;
        private bool isEmpty;

        /// <summary>
        /// All constructors end here and clear the empty flag. A default-constructed value also has
        /// the flag false, so only Empty yields an empty line.
        /// </summary>
        public LineRoiD(PointD _start, PointD _end)
        {
            start = _start;
            end = _end;
            isEmpty = false;
        }

        public LineRoiD(double _startX, double _startY, double _endX, double _endY) : this(new PointD(_startX, _startY), new PointD(_endX, _endY)) { }

        public LineRoiD(Point _start, Point _end) : this(_start.X, _start.Y, _end.X, _end.Y) { }

        public static LineRoiD Empty
        {
            get
            {
                var loi = new LineRoiD();
                loi.isEmpty = true;
                return loi;
            }
        }

        /// <summary>
        /// Setting Start or End leaves the empty flag as it is.
        /// </summary>
        public PointD Start
        {
            get { return start; }
            set { start = value; }
        }

        public PointD End
        {
            get { return end; }
            set { end = value; }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
        }

        /// <summary>
        /// 始点から終点へのベクトル
        /// </summary>
        public PointD Vector
        {
            get { return new PointD(end.X - start.X, end.Y - start.Y); }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public double Length
        {
            // Euclidean distance between the ends, e.g. (0,0)-(3,4) gives 5.
            get { return Math.Sqrt(Math.Pow(end.X - start.X, 2) + Math.Pow(end.Y - start.Y, 2)); }
        }

        /// <summary>
        /// 両端を平行移動する
        /// </summary>
        public void Translate(double x, double y)
        {
            start = new PointD(start.X + x, start.Y + y);
            end = new PointD(end.X + x, end.Y + y);
        }

        /// <summary>
        /// 両端を ptOrg を中心に回転する（PointUtility.Rotate と同じ向き）
        /// </summary>
        public void Rotate(PointD ptOrg, double radians)
        {
            start = PointUtility.Rotate(start, ptOrg, radians);
            end = PointUtility.Rotate(end, ptOrg, radians);
        }

        /// <summary>
        /// 2線の向きのなす角（0～π、ラジアン）
        /// </summary>
        public static double GetAngle(LineRoiD line1, LineRoiD line2)
        {
            PointD v1 = line1.Vector;
            PointD v2 = line2.Vector;
            double cos = (v1.X * v2.X + v1.Y * v2.Y) / (line1.Length * line2.Length);
            // Rounding can push cos slightly past ±1, where Acos returns NaN, so it is clamped.
            // Example: (0,0)-(1,0) with (0,0)-(0,2) gives cos 0, so π/2. A zero-length line makes
            // cos 0/0 and the result NaN.
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        /// <summary>
        /// 2線を延長した直線の交点。平行な2線は ArgumentException を発生する。
        /// </summary>
        public static PointD GetIntersection(LineRoiD line1, LineRoiD line2)
        {
            PointD v1 = line1.Vector;
            PointD v2 = line2.Vector;
            double cross = v1.X * v2.Y - v1.Y * v2.X;
            if (cross == 0.0)
            {
                throw new ArgumentException();
            }
            // t places line1.start + v1·t on line2, as the cross product (s2 - s1) × v2 over v1 ×
            // v2. Example: (0,0)-(2,0) with (1,-1)-(1,1) gives cross 4, t 0.5 and point (1,0).
            // Only an exact zero cross is rejected, so nearly parallel lines give far-off points.
            double t = ((line2.start.X - line1.start.X) * v2.Y - (line2.start.Y - line1.start.Y) * v2.X) / cross;
            return new PointD(line1.start.X + v1.X * t, line1.start.Y + v1.Y * t);
        }

        /// <summary>
        /// 線分のうち矩形範囲（端を含む）に入る部分の両端。交わらなければ空の配列。
        /// </summary>
        public static PointD[] GetIntersection(LineRoiD line, RectangleD bounds)
        {
            PointD p1;
            PointD p2;
            // Ends inside the rectangle come back unchanged, and the order stays start to end. A
            // line that only touches a corner yields two equal points.
            if (!SegmentD.Clip(line.start, line.end, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, out p1, out p2))
            {
                return new PointD[0];
            }
            return new PointD[] { p1, p2 };
        }
    }
}
