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
    }
}
