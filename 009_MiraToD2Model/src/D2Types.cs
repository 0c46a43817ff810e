/*
 * Provides small mutable geometry value types and static helpers for 2D work, in short, int and
 * double precision. RectangleD, SizeD and Segment are structs, so setters and Offset change only
 * the copy they are called on. RectangleD's Location and Size getters return copies, so edits go
 * through X, Y, Width, Height or Offset. Segment.Clip moves integer endpoints into a rectangle
 * along their own line. Vector2D turns point pairs into difference vectors and measures signed
 * angles between them.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model
{
    /// <summary>
    /// size of Short
    /// </summary>
    public struct PointS
    {
        private short x;
        private short y;

        public PointS(short x, short y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// In an unchecked context each int keeps only its low 16 bits with no error, so 70000
        /// becomes 4464.
        /// </summary>
        public PointS(int x, int y)
        {
            this.x = (short)x;
            this.y = (short)y;
        }

        public short X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public short Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
    }

    /// <summary>
    /// Stateless helpers; every method is static and returns a new value instead of changing its
    /// arguments.
    /// </summary>
    public sealed class PointUtility
    {
        /// <summary>
        /// 互いに指定した幅と高さに収まる位置にあるかを判定する。
        /// </summary>
        public static bool IsNear(Point pt1, Point pt2, Size nearSize)
        {
            // Both differences must be strictly below the limits, so points exactly 5 apart in X
            // with nearSize.Width 5 are not near. Each axis is tested on its own, which makes the
            // accepted area a rectangle around pt1 rather than a circle.
            return Math.Abs(pt1.X - pt2.X) < nearSize.Width && Math.Abs(pt1.Y - pt2.Y) < nearSize.Height;
        }

        public static double GetDistance(Point pt1, Point pt2)
        {
            // Euclidean distance: for (0,0) and (3,4) this is sqrt(9 + 16) = 5.
            return Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
        }

        /// <summary>
        /// 点を平行移動させた結果を取得する。
        /// </summary>
        public static Point Translate(Point pt, int x, int y)
        {
            return new Point(pt.X + x, pt.Y + y);
        }

        /// <summary>
        /// 点を平行移動させた結果を取得する。
        /// </summary>
        public static PointF Translate(PointF pt, float x, float y)
        {
            return new PointF(pt.X + x, pt.Y + y);
        }

        /// <summary>
        /// 点を指定した点位置と、指定された時計回りを基準にして回転させた結果を取得する。
        /// </summary>
        /// <param name="pt">回転する点</param>
        /// <param name="ptOrg">回転の基準になる点</param>
        /// <param name="radians">回転の基準になる角。Windowsで表示上は時計回りをプラスとして扱う。</param>
        /// <returns></returns>
        public static PointF Rotate(PointF pt, PointF ptOrg, double radians)
        {
            // Shifts the point so the pivot sits at the origin, applies the rotation matrix, then
            // shifts back. Because Y grows downward on screen, a positive angle turns clockwise:
            // (1,0) about (0,0) by π/2 gives (0,1), which lies below the pivot.
            float x1 = ((float)pt.X - ptOrg.X);
            float y1 = ((float)pt.Y - ptOrg.Y);
            float x2 = (float)(x1 * Math.Cos(radians) - y1 * Math.Sin(radians));
            float y2 = (float)(x1 * Math.Sin(radians) + y1 * Math.Cos(radians));
            return new PointF(x2 + ptOrg.X, y2 + ptOrg.Y);
        }

        public static PointD Rotate(PointD pt, PointD ptOrg, double radians)
        {
            // Same rotation in double precision, without the float rounding of the PointF
            // overload.
            double x1 = (pt.X - ptOrg.X);
            double y1 = (pt.Y - ptOrg.Y);
            double x2 = (x1 * Math.Cos(radians) - y1 * Math.Sin(radians));
            double y2 = (x1 * Math.Sin(radians) + y1 * Math.Cos(radians));
            return new PointD(x2 + ptOrg.X, y2 + ptOrg.Y);
        }

        /// <summary>
        /// 点が指定した矩形範囲内にあるかどうか
        /// </summary>
        public static bool Contains(Point pt, Rectangle bounds)
        {
            // Right and Bottom are X+Width and Y+Height, and points on them count as inside. A
            // point at X = bounds.Right is therefore contained here, although Rectangle.Contains
            // excludes it.
            if (pt.X < bounds.Left || pt.X > bounds.Right
                || pt.Y < bounds.Top || pt.Y > bounds.Bottom)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 矩形範囲
    /// </summary>
    public struct RectangleD
    {
        /// <summary>
        /// Left and Top come from location, while Right and Bottom add size to it. A negative width
        /// or height is stored as given and makes Right less than Left.
        /// </summary>
        private PointD location;
        private SizeD size;

        /// <summary>
        /// 指定した位置座標と大きさで矩形を初期化する。
        /// </summary>
        public RectangleD(PointD location, SizeD size)
        {
            this.location = location;
            this.size = size;
        }

        /// <summary>
        /// 指定した位置座標と大きさで矩形を初期化する。
        /// </summary>
        public RectangleD(double x, double y, double width, double height)
        {
            this.location = new PointD(x, y);
            this.size = new SizeD(width, height);
        }

        /// <summary>
        /// 代表点
        /// </summary>
        public PointD Location
        {
            // Returns a copy of the struct, so changing X or Y on the result does not move this
            // rectangle.
            get { return this.location; }
        }

        /// <summary>
        /// 大きさ
        /// </summary>
        public SizeD Size
        {
            get { return this.size; }
        }

        /// <summary>
        /// 代表点のX座標
        /// </summary>
        public double X
        {
            get { return this.location.X; }
            // Writing location.X works because location is a field; the same assignment through a
            // property would change a temporary copy.
            set { this.location.X = value; }
        }

        /// <summary>
        /// 代表点のY座標
        /// </summary>
        public double Y
        {
            get { return this.location.Y; }
            set { this.location.Y = value; }
        }

        /// <summary>
        /// 矩形の左側の位置座標
        /// </summary>
        public double Left
        {
            get { return this.location.X; }
        }

        /// <summary>
        /// 矩形の右側の位置座標
        /// </summary>
        public double Right
        {
            get { return this.location.X + this.size.Width; }
        }

        /// <summary>
        /// 矩形の上側の位置座標
        /// </summary>
        public double Top
        {
            get { return this.location.Y; }
        }

        /// <summary>
        /// 矩形の下側の位置座標
        /// </summary>
        public double Bottom
        {
            get { return this.location.Y + this.size.Height; }
        }

        /// <summary>
        /// 大きさの幅
        /// </summary>
        public double Width
        {
            get { return this.size.Width; }
            set { this.size.Width = value; }
        }

        /// <summary>
        /// 大きさの高さ
        /// </summary>
        public double Height
        {
            get { return this.size.Height; }
            set { this.size.Height = value; }
        }

        /// <summary>
        /// 矩形に含むか
        /// </summary>
        public bool Contains(RectangleD rect)
        {
            // Each edge of rect must fall within the closed range of this rectangle. A rectangle
            // equal to this one, or sharing edges with it, is therefore contained.
            if ((rect.Left < Left) || (rect.Left > Right))
            {
                return false;
            }
            if ((rect.Right < Left) || (rect.Right > Right))
            {
                return false;
            }
            if ((rect.Top < Top) || (rect.Top > Bottom))
            {
                return false;
            }
            if ((rect.Bottom < Top) || (rect.Bottom > Bottom))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 矩形内の点を含むか
        /// </summary>
        public bool Contains(PointD point)
        {
            // Inclusive on all four sides, like PointUtility.Contains.
            if ((point.X < Left) || (point.X > Right))
            {
                return false;
            }
            if ((point.Y < Top) || (point.Y > Bottom))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 交差しているか
        /// </summary>
        public bool IntersectsWith(RectangleD rect)
        {
            // x0..x1 and y0..y1 are the overlap ranges on each axis. The strict comparison means
            // rectangles that only share an edge do not intersect: (0,0,1,1) and (1,0,1,1) give x0
            // = x1 = 1, so the result is false.
            double x0 = Math.Max(this.Left, rect.Left);
            double x1 = Math.Min(this.Right, rect.Right);
            double y0 = Math.Max(this.Top, rect.Top);
            double y1 = Math.Min(this.Bottom, rect.Bottom);

            return (x0 < x1 && y0 < y1);
        }

        /// <summary>
        /// 矩形範囲をオフセットする
        /// </summary>
        public void Offset(double x, double y)
        {
            // Only the location moves; the size is kept.
            this.location.X += x;
            this.location.Y += y;
        }
    }

    /// <summary>
    /// 線分
    /// </summary>
    public struct Segment
    {
        /// <summary>
        /// Endpoints are kept in the given order, and Clip treats point1 as the start and point2 as
        /// the end.
        /// </summary>
        private Point point1;
        private Point point2;

        /// <summary>
        /// 値を初期化
        /// </summary>
        public Segment(int x1, int y1, int x2, int y2)
        {
            point1 = new Point(x1, y1);
            point2 = new Point(x2, y2);
        }

        public Segment(Point p1, Point p2)
        {
            point1 = p1;
            point2 = p2;
        }

        public static explicit operator SegmentD(Segment val)
        {
            // Widens the integer endpoints to doubles.
            return new SegmentD(val.Point1.X, val.Point1.Y, val.Point2.X, (double)val.Point2.Y);
        }

        /// <summary>
        /// 空データ
        /// </summary>
        public static Segment Empty
        {
            get
            {
                return new Segment(0, 0, 0, 0);
            }
        }

        public Point Point1
        {
            get { return point1; }
            set { point1 = value; }
        }

        public Point Point2
        {
            get { return point2; }
            set { point2 = value; }
        }

        public bool IsEmpty
        {
            // True for any segment whose two endpoints coincide, not only for Empty at the origin.
            get { return point1.Equals(point2); }
        }

        /// <summary>
        /// 水平方向の判定
        /// </summary>
        public bool IsHorizontal
        {
            // A single-point segment is both horizontal and vertical.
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
        /// オフセット
        /// </summary>
        public void Offset(Point offset)
        {
            // Point.Offset changes the point it is called on. Calling it on the fields, not on
            // Point1/Point2, is what keeps the change, because a property would hand back a copy.
            point1.Offset(offset);
            point2.Offset(offset);
        }

        public void Clip(Rectangle clipRect)
        {
            // Size.IsEmpty is true only when width and height are both zero, so a rectangle with
            // zero width but nonzero height is still accepted.
            if (clipRect.Size.IsEmpty)
            {
                throw new ArgumentException("clipRect");
            }

            Point ptS = Point1;
            Point ptE = Point2;
            // A vertical segment cannot be written as y of x, so only the Y values are clamped and
            // X is left as it is.
            if (ptS.X == ptE.X)
            {
                //  垂直の線分に関しては配置次第で矩形から外れてしまうので、そこを補正
                ptS.Y = Math.Min(Math.Max(ptS.Y, clipRect.Top), clipRect.Bottom);
                ptE.Y = Math.Min(Math.Max(ptE.Y, clipRect.Top), clipRect.Bottom);
            }
            else
            {
                // Built once from the unclipped endpoints, so both ends are recomputed on the same
                // line.
                LinearFunction linearFunc = new LinearFunction(ptS, ptE);

                //  開始位置を矩形位置と比較して移動距離を均して
                int x1 = ptS.X;
                int y1 = ptS.Y;
                // X is clamped first, and if it moved, Y is recomputed with linearFunc at the new
                // X. Example: (-10,0) to (10,10) against (0,0,20,20) lies on y = 0.5x + 5, so x
                // becomes 0 and y becomes 5, already within Top..Bottom.
                int x1_ = Math.Min(Math.Max(x1, clipRect.Left), clipRect.Right);
                if (x1_ != x1)
                {
                    x1 = x1_;
                    y1 = (int)Math.Round(linearFunc.Calc(x1), MidpointRounding.AwayFromZero);
                }
                // Y is clamped next, and if that moves it, X is recomputed from the new Y. A
                // horizontal segment is the exception, since every X has the same Y there. Both
                // axes round halves away from zero.
                int y1_ = Math.Min(Math.Max(y1, clipRect.Top), clipRect.Bottom);
                if (y1_ != y1)
                {
                    y1 = y1_;
                    x1 = IsHorizontal ? x1 : (int)Math.Round(linearFunc.CalcX(y1), MidpointRounding.AwayFromZero);
                }
                ptS.X = x1;
                ptS.Y = y1;

                //  終了位置を矩形位置と比較して移動距離を均して
                int x2 = ptE.X;
                int y2 = ptE.Y;
                // The end point goes through the same two-step clamp, independent of where the
                // start ended up.
                int x2_ = Math.Min(Math.Max(x2, clipRect.Left), clipRect.Right);
                if (x2_ != x2)
                {
                    x2 = x2_;
                    y2 = (int)Math.Round(linearFunc.Calc(x2), MidpointRounding.AwayFromZero);
                }
                int y2_ = Math.Min(Math.Max(y2, clipRect.Top), clipRect.Bottom);
                if (y2_ != y2)
                {
                    y2 = y2_;
                    x2 = IsHorizontal ? x2 : (int)Math.Round(linearFunc.CalcX(y2), MidpointRounding.AwayFromZero);
                }
                ptE.X = x2;
                ptE.Y = y2;
            }
            // Results are written back only at the end, so IsHorizontal above still reads the
            // original endpoints.
            Point1 = ptS;
            Point2 = ptE;
        }
    }

    /// <summary>
    /// 大きさ
    /// </summary>
    public struct SizeD
    {
        private double width;
        private double height;

        /// <summary>
        /// 大きさの幅と高さを初期化する。
        /// </summary>
        public SizeD(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// 大きさの幅
        /// </summary>
        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }


        /// <summary>
        /// 大きさの高さ
        /// </summary>
        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
    }

    /// <summary>
    /// Holds one difference vector; X and Y are private and read-only, so an instance never changes
    /// after construction.
    /// </summary>
    public class Vector2D
    {
        private PointD vector;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public Vector2D(PointD vec1, PointD vec2)
        {
            // Stores vec1 minus vec2, the vector pointing from the second point to the first:
            // (3,4) and (1,1) give (2,3).
            this.vector = new PointD(vec1.X - vec2.X, vec1.Y - vec2.Y);
        }

        public Vector2D(double x1, double y1, double x2, double y2)
        {
            this.vector = new PointD(x1 - x2, y1 - y2);
        }

        private double X
        {
            get { return this.vector.X; }
        }

        private double Y
        {
            get { return this.vector.Y; }
        }

        /// <summary>
        /// ２D向きベクトルの内積計算。
        /// </summary>
        public static double InnerProduct(Vector2D vec1, Vector2D vec2)
        {
            return vec1.X * vec2.X + vec1.Y * vec2.Y;
        }

        /// <summary>
        /// ２D向きベクトルの外積計算。
        /// </summary>
        public static double CrossProduct(Vector2D vec1, Vector2D vec2)
        {
            // Z component of the 3D cross product, positive when vec2 lies counterclockwise from
            // vec1 with Y up, which looks clockwise on a Y-down screen.
            return vec1.X * vec2.Y - vec1.Y * vec2.X;
        }

        /// <summary>
        /// ２D向きベクトルの回転角(angle:- π ～ π)を求める
        /// </summary>
        public static double CalculateRotationAngle(Vector2D vec1, Vector2D vec2)
        {
            double scalar = InnerProduct(vec1, vec2);
            // Atan2 of cross and dot gives the signed angle from vec1 to vec2 without normalizing
            // either vector. Example: (1,0) and (0,1) give cross 1 and dot 0, so the result is
            // π/2.
            double angle = Math.Atan2(CrossProduct(vec1, vec2), scalar);
            return angle;
        }
    }
}
