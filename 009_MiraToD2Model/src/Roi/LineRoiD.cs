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

        public LineRoiD(PointD _start, PointD _end)
        {
            start = _start;
            end = _end;
            isEmpty = false;
        }

        public LineRoiD(double _startX, double _startY, double _endX, double _endY) : this(new PointD(_startX, _startY), new PointD(_endX, _endY)) { }

        public static LineRoiD Empty
        {
            get
            {
                var loi = new LineRoiD();
                loi.isEmpty = true;
                return loi;
            }
        }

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
    }
}
