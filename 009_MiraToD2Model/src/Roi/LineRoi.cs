/*
 * Models a line segment between two integer points, with an empty state that only the Empty
 * property sets. Width, height, length and center are computed on demand from the endpoints.
 * MakeParallelLine builds a shifted copy through a given point, Translate moves the segment in
 * place, and IsNear walks the segment's pixels, testing each against a point with
 * PointUtility.IsNear. Equals and GetHashCode both treat a segment and its reverse as equal.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    public struct LineRoi
    {
        private Point start;
        private Point end;
        /// <summary>
        /// False for both constructors and for default(LineRoi); only the Empty getter sets it,
        /// with both endpoints left at (0,0).
        /// </summary>
        private bool isEmpty;

        public LineRoi(Point _start, Point _end)
        {
            start = _start;
            end = _end;
            isEmpty = false;
        }

        public LineRoi(int _startX, int _startY, int _endX, int _endY) : this(new Point(_startX, _startY), new Point(_endX, _endY)) { }

        public static LineRoi Empty
        {
            get
            {
                var loi = new LineRoi();
                loi.isEmpty = true;
                return loi;
            }
        }

        public Point Start
        {
            get { return start; }
            set { start = value; }
        }

        public Point End
        {
            get { return end; }
            set { end = value; }
        }

        public int Width
        {
            get
            {
                // For (2,5)-(7,1), Width is 5 and Height is 4, whatever the order of the
                // endpoints.
                return Math.Abs(Start.X - End.X);
            }
        }

        public int Height
        {
            get
            {
                return Math.Abs(Start.Y - End.Y);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
        }

        public bool IsVertical
        {
            get
            {
                if (isEmpty) return false;

                return start.X == end.X;
            }
        }

        public bool IsHorizontal
        {
            get
            {
                if (isEmpty) return false;

                return start.Y == end.Y;
            }
        }

        public int Length
        {
            get
            {
                // The Euclidean length is truncated: for Width 5 and Height 4, sqrt(41) ≈ 6.40
                // gives 6.
                return (int)Math.Sqrt(Math.Pow(Width, 2) + Math.Pow(Height, 2));
            }
        }

        public Point Center
        {
            get
            {
                // Integer division truncates, so (2,5)-(7,1) gives (4,3).
                return new Point((Start.X + End.X) / 2, (Start.Y + End.Y) / 2);
            }
        }

        public LineRoi MakeParallelLine(Point pt)
        {
            if (isEmpty) throw new InvalidOperationException("LineRoi is empty.");

            int x1, y1, x2, y2;

            // Vertical is tested first, so a zero-length segment takes this branch and moves only
            // its X to pt.X.
            if (IsVertical)
            {
                x1 = pt.X; y1 = start.Y; x2 = pt.X; y2 = end.Y;
            }
            else if (IsHorizontal)
            {
                x1 = start.X; y1 = pt.Y; x2 = end.X; y2 = pt.Y;
            }
            else
            {
                // y = mx + c
                double m = (double)(end.Y - start.Y) / (double)(end.X - start.X);
                // Finds where the perpendicular through pt meets this line, then shifts both
                // endpoints by pt minus that foot point, so the result keeps the slope and passes
                // through pt.
                double c = end.Y - m * end.X;

                // m is nonzero here because horizontal lines were handled above, so the
                // perpendicular slope is defined.
                double m_ = -1.0 / m;
                double c_ = pt.Y - m_ * pt.X;

                // y = m_ * x + c_
                double newX = (c_ - c) / (m - m_);
                double newY = (m * c_ - c * m_) / (m - m_);

                double offsetX = newX - pt.X;
                double offsetY = newY - pt.Y;

                // For (0,0)-(4,4) and pt (0,2): the foot is (1,1), the offset is (1,-1), and the
                // result is (-1,1)-(3,5). Casting truncates fractional results.
                x1 = (int)(start.X - offsetX);
                y1 = (int)(start.Y - offsetY);
                x2 = (int)(end.X - offsetX);
                y2 = (int)(end.Y - offsetY);
            }

            return new LineRoi(x1, y1, x2, y2);
        }

        public void Translate(int x, int y)
        {
            // Mutates this struct in place; calling it on a copy, such as a value returned by a
            // property, leaves the original unchanged.
            start = new Point(start.X + x, start.Y + y);
            end = new Point(end.X + x, end.Y + y);
        }

        public bool IsNearStart(Point pt, Size nearSize)
        {
            return PointUtility.IsNear(start, pt, nearSize);
        }

        public bool IsNearEnd(Point pt, Size nearSize)
        {
            return PointUtility.IsNear(end, pt, nearSize);
        }

        /// <summary>
        /// Y = m X + b 방정식을 사용해 근처 픽셀 계산
        /// </summary>
        public bool IsNear(Point point, Size nearSize)
        {
            // Steps one pixel at a time along the axis with the larger extent, so no gaps occur on
            // steep lines. The loop stops before End, so End's own pixel is not tested. A
            // zero-length segment tests nothing and returns false.
            var xDifference = End.X - Start.X;
            var yDifference = End.Y - Start.Y;

            // 짧은 변 계산 (기울기가 높은 것으로 계산)
            if (Math.Abs(xDifference) > Math.Abs(yDifference))
            {
                // m = yD / xD;
                var m = (double)yDifference / (double)xDifference;
                // b uses the same truncated product as the loop, so the pixel computed at Start.X
                // lands exactly on Start.Y. For (0,0)-(4,2), x runs 0..3 and y gives 0,0,1,1.
                var b = Start.Y - (int)(m * Start.X);

                // 방향값
                var xDirection = xDifference / Math.Abs(xDifference);

                // 픽셀 계산
                int x = Start.X;
                while (x != End.X)
                {
                    int y = (int)(x * m) + b;

                    if (PointUtility.IsNear(new Point(x, y), point, nearSize)) return true;

                    x += xDirection;
                }
            }
            else
            {
                // m = xD / yD;
                var m = (double)xDifference / (double)yDifference;
                var b = Start.X - (int)(m * Start.Y);

                // Both differences are zero only for a zero-length segment. In that case m is 0/0
                // and is never used.
                if (yDifference != 0)
                {
                    // 방향값
                    var yDirection = yDifference / Math.Abs(yDifference);

                    // 픽셀 계산
                    int y = Start.Y;
                    while (y != End.Y)
                    {
                        int x = (int)(y * m) + b;

                        if (PointUtility.IsNear(new Point(x, y), point, nearSize)) return true;

                        y += yDirection;
                    }
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            // The exact type check makes any boxed value that is not a LineRoi unequal.
            if (obj == null || !obj.GetType().Equals(this.GetType()))
            {
                return false;
            }

            LineRoi loi = (LineRoi)obj;
            // Endpoints are compared in either order. The empty flag is not compared.
            if (loi.Start.Equals(Start) && loi.End.Equals(end)) return true;
            if (loi.Start.Equals(End) && loi.End.Equals(Start)) return true;

            return false;
        }

        public override int GetHashCode()
        {
            // XOR is symmetric, so reversed segments hash the same, which matches Equals.
            return Start.GetHashCode() ^ End.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Start, End);
        }
    }
}
