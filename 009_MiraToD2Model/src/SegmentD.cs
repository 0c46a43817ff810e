using System;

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
        /// 線分の傾き(dy / dx)。垂直の線分では無限大かNaNになる。
        /// </summary>
        public double CalcurateDelta()
        {
            return (point2.Y - point1.Y) / (point2.X - point1.X);
        }
    }
}
