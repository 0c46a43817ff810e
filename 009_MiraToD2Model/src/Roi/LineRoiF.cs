/*
 * Single-precision counterpart of the double line ROI, with the same empty flag, vector, length,
 * translation, rotation, angle and crossing math but no rectangle clipping. It converts implicitly
 * from the integer line ROI and carries the empty state over. The angle and crossing sums run in
 * double, and only the results are rounded back to float.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 単精度の線分ROI
    /// </summary>
    public struct LineRoiF
    {
        private PointF start;
        private PointF end;
        private bool isEmpty;

        public LineRoiF(PointF _start, PointF _end)
        {
            start = _start;
            end = _end;
            isEmpty = false;
        }

        public LineRoiF(float _startX, float _startY, float _endX, float _endY) : this(new PointF(_startX, _startY), new PointF(_endX, _endY)) { }

        /// <summary>
        /// 整数の線分ROIから変換する
        /// </summary>
        public static implicit operator LineRoiF(LineRoi roi)
        {
            // An empty source maps to Empty, not to a line through its stored points, so the flag
            // survives the conversion.
            return roi.IsEmpty ? LineRoiF.Empty : new LineRoiF(roi.Start, roi.End);
        }

        public static LineRoiF Empty
        {
            get
            {
                var loi = new LineRoiF();
                loi.isEmpty = true;
                return loi;
            }
        }

        public PointF Start
        {
            get { return start; }
            set { start = value; }
        }

        public PointF End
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
        public PointF Vector
        {
            get { return new PointF(end.X - start.X, end.Y - start.Y); }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public float Length
        {
            // Math.Pow works in double; only the final square root is cast to float.
            get { return (float)Math.Sqrt(Math.Pow(end.X - start.X, 2) + Math.Pow(end.Y - start.Y, 2)); }
        }

        /// <summary>
        /// 両端を平行移動する
        /// </summary>
        public void Translate(float x, float y)
        {
            start = new PointF(start.X + x, start.Y + y);
            end = new PointF(end.X + x, end.Y + y);
        }

        /// <summary>
        /// 両端を ptOrg を中心に回転する（PointUtility.Rotate と同じ向き）
        /// </summary>
        public void Rotate(PointF ptOrg, double radians)
        {
            start = PointUtility.Rotate(start, ptOrg, radians);
            end = PointUtility.Rotate(end, ptOrg, radians);
        }

        /// <summary>
        /// 2線の向きのなす角（0～π、ラジアン）
        /// </summary>
        public static double GetAngle(LineRoiF line1, LineRoiF line2)
        {
            PointF v1 = line1.Vector;
            PointF v2 = line2.Vector;
            // Products are widened to double before summing, so float rounding does not skew cos.
            // The clamp then keeps Acos away from values just beyond ±1.
            double cos = ((double)v1.X * v2.X + (double)v1.Y * v2.Y) / ((double)line1.Length * line2.Length);
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        /// <summary>
        /// 2線を延長した直線の交点。平行な2線は ArgumentException を発生する。
        /// </summary>
        public static PointF GetIntersection(LineRoiF line1, LineRoiF line2)
        {
            PointF v1 = line1.Vector;
            PointF v2 = line2.Vector;
            double cross = (double)v1.X * v2.Y - (double)v1.Y * v2.X;
            if (cross == 0.0)
            {
                throw new ArgumentException();
            }
            // This is the same parametric solve as the double version, with t measured along line1
            // from its start. A zero-length direction also has cross exactly 0, so it was rejected
            // above along with parallel lines.
            double t = ((double)(line2.start.X - line1.start.X) * v2.Y - (double)(line2.start.Y - line1.start.Y) * v2.X) / cross;
            // v1.X * t is already double, so each coordinate is formed in double and rounded to
            // float once.
            return new PointF((float)(line1.start.X + v1.X * t), (float)(line1.start.Y + v1.Y * t));
        }
    }
}
