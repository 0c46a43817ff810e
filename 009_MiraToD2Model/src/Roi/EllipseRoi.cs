/*
 * Models an elliptical region of interest as the ellipse inscribed in a RectangleRoi. Bounds,
 * emptiness and copying are delegated to that rectangle, and its Changed events are re-raised with
 * this ellipse as sender. roiCreated records whether the rectangle was made here, and only then
 * does Dispose dispose it. A rectangle passed in by the caller stays the caller's to dispose.
 * GetVertexes traces the outline as integer pixel points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    public class EllipseRoi : IRoi, IDisposable
    {
        RectangleRoi outerRect;
        bool roiCreated = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EllipseRoi()
            :this(new RectangleRoi())
        {
            // Runs after the chained constructor has subscribed to the new rectangle, and marks
            // that rectangle as owned.
            this.roiCreated = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EllipseRoi(Rectangle outerRect)
            :this(new RectangleRoi(outerRect.Location, outerRect.Size))
        {
            this.roiCreated = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="outerRectRoi"></param>
        public EllipseRoi(RectangleRoi outerRectRoi)
        {
            this.outerRect = outerRectRoi;
            this.outerRect.Changed += new EventHandler( outerRect_Changed );
        }

        public virtual void Dispose()
        {
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in the constructor.
            this.outerRect.Changed -= new EventHandler( outerRect_Changed );

            if( this.roiCreated )
            {
                this.outerRect.Dispose();
            }
        }

        public event EventHandler Changed;

        /// <summary>
        /// 空のEllipseRoiを生成する
        /// </summary>
        public static EllipseRoi Empty
        {
            get
            {   
                // roiCreated stays true, so disposing the result also disposes the rectangle taken
                // from RectangleRoi.Empty.
                EllipseRoi roi = new EllipseRoi();
                // The rectangle made by the constructor is replaced; the subscription moves to the
                // new rectangle.
                roi.outerRect.Changed -= new EventHandler( roi.outerRect_Changed );
                roi.outerRect = RectangleRoi.Empty;
                roi.outerRect.Changed += new EventHandler( roi.outerRect_Changed );
                return roi;
            }
        }

        /// <summary>
        /// 円の外接四角形を取得・設定
        /// </summary>
        public Rectangle OuterRectangle
        {
            get { return this.outerRect.Bounds; }
            set { this.outerRect.Bounds = value; }
        }

        /// <summary>
        /// 空判定
        /// </summary>
        public bool IsEmpty
        {
            get { return this.outerRect.IsEmpty; }
        }

        /// <summary>
        /// マスク領域を描画する
        /// </summary>
        public void DrawMask(Graphics g, Pen pen, Brush brush)
        {
            Rectangle rect = this.OuterRectangle;
            if (rect.IsEmpty)
            {
                return;
            }

            // Filled first so the outline is drawn on top.
            g.FillEllipse(brush, rect);
            g.DrawEllipse(pen, rect);
        }

        /// <summary>
        /// 制御点
        /// </summary>
        public Point[] GetVertexes()
        {
            // A zero or negative size yields an empty array.
            if (OuterRectangle.Width <= 0 || OuterRectangle.Height <= 0)
            {
                return new Point[0];
            }

            List<Point> listPoints = new List<Point>();
            List<Point> listTempPoints2 = new List<Point>();
            List<Point> listTempPoints3 = new List<Point>();
            List<Point> listTempPoints4 = new List<Point>();

            Rectangle rcOuter = OuterRectangle;
            double a = rcOuter.Width / 2.0;
            double b = rcOuter.Height / 2.0;
            double centx = rcOuter.Left + a;
            double centy = rcOuter.Top + b;

            // The loop steps one pixel along the longer axis. The four lists hold one quadrant
            // each, and two are filled with Insert(0), so after concatenation the points run
            // around the outline in order. A wide ellipse starts at the top point and goes through
            // right, bottom and left; a tall one starts at the right point and goes through top,
            // left and bottom.
            if (rcOuter.Width >= rcOuter.Height)
            {
                listPoints.Add(Round(centx, -b + centy));
                listTempPoints3.Add(Round(centx, b + centy));

                for (int x = 1; x < a; x++)
                {
                    // Half-height of the ellipse at x from the center, b·sqrt(1 - (x/a)²).
                    // Example: a 4 by 2 rectangle at the origin has center (2,1) and a slice of
                    // 0.866 at x = 1, so the result is (2,0), (3,0), (4,1), (3,2), (2,2), (1,2),
                    // (0,1), (1,0).
                    double ySlice = Math.Sin(Math.Acos(x / a)) * b;
                    listPoints.Add(Round(x + centx, -ySlice + centy));
                    listTempPoints2.Insert(0, Round(x + centx, ySlice + centy));
                    listTempPoints3.Add(Round(-x + centx, ySlice + centy));
                    listTempPoints4.Insert(0, Round(-x + centx, -ySlice + centy));
                }

                listPoints.Add(Round(a + centx, centy));
                listTempPoints3.Add(Round(-a + centx, centy));
            }
            else
            {
                listPoints.Add(Round(a + centx, centy));
                listTempPoints3.Add(Round(-a + centx, centy));
                for (int y = 1; y < b; y++)
                {
                    double xSlice = Math.Cos(Math.Asin(y / b)) * a;
                    listPoints.Add(Round(xSlice + centx, -y + centy));
                    listTempPoints2.Insert(0, Round(-xSlice + centx, -y + centy));
                    listTempPoints3.Add(Round(-xSlice + centx, y + centy));
                    listTempPoints4.Insert(0, Round(xSlice + centx, y + centy));
                }

                listPoints.Add(Round(centx, -b + centy));
                listTempPoints3.Add(Round(centx, b + centy));
            }

            listPoints.AddRange(listTempPoints2);
            listTempPoints2.Clear();

            listPoints.AddRange(listTempPoints3);
            listTempPoints3.Clear();

            listPoints.AddRange(listTempPoints4);
            listTempPoints4.Clear();

            return listPoints.ToArray();
        }

        /// <summary>
        /// ROIのコピーを取得する。
        /// </summary>
        public IRoi Clone()
        {
            // The copy owns a new rectangle with the same bounds, and handlers on Changed are not
            // carried over.
            return new EllipseRoi(this.OuterRectangle);
        }

        /// <summary>
        /// ROIの要素をコピーする。
        /// </summary>
        public void Copy( IRoi src )
        {
            EllipseRoi srcEllipseRoi = src as EllipseRoi;
            if( srcEllipseRoi == null )
            {
                // Only another EllipseRoi is accepted; any other IRoi, or null, throws.
                throw new ArgumentException();
            }
            this.outerRect.Copy( srcEllipseRoi.outerRect );
        }

        void outerRect_Changed( object sender, EventArgs e )
        {
            // Re-raised with this ellipse as sender and the rectangle's event args.
            if( this.Changed != null )
            {
                this.Changed( this, e );
            }
        }

        static Point Round(double x, double y)
        {
            // Halves round away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
            return new Point((int)Math.Round(x, MidpointRounding.AwayFromZero), (int)Math.Round(y, MidpointRounding.AwayFromZero));
        }
    }
}
