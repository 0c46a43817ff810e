/*
 * Rectangular ROI holding one Rectangle and implementing the ROI contract over it: fill plus
 * outline as the mask, four corners as control points, cloning and copying. Changes made through
 * Bounds, Copy included, raise Changed only when the value really differs; construction raises
 * nothing. Dispose drops all subscribers.
 */
using System;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 矩形のROI。範囲が変わると Changed を発生する。
    /// </summary>
    public class RectangleRoi : IRoi, IDisposable
    {
        private Rectangle bounds;

        public event EventHandler Changed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RectangleRoi()
            : this(Rectangle.Empty)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RectangleRoi(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RectangleRoi(int x, int y, int width, int height)
            : this(new Rectangle(x, y, width, height))
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RectangleRoi(Point location, Size size)
            : this(new Rectangle(location, size))
        {
        }

        /// <summary>
        /// 2つの対角点から矩形を作る。点の順序は問わない。
        /// </summary>
        public RectangleRoi(Point pt1, Point pt2)
            : this(Rectangle.FromLTRB(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y),
                                      Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y)))
        {
        }

        public virtual void Dispose()
        {
            // Removing all handlers leaves the object usable; later Bounds changes just notify
            // nobody.
            this.Changed = null;
        }

        /// <summary>
        /// 空のRectangleRoiを生成する
        /// </summary>
        public static RectangleRoi Empty
        {
            // Each call returns a new instance, so handlers attached to one empty ROI never reach
            // another.
            get { return new RectangleRoi(); }
        }

        /// <summary>
        /// 矩形範囲
        /// </summary>
        public Rectangle Bounds
        {
            get { return this.bounds; }
            set
            {
                // An equal value returns early, so setting the same rectangle again does not
                // notify listeners.
                if (this.bounds == value)
                {
                    return;
                }
                this.bounds = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// 領域を囲む矩形（Bounds と同じ）
        /// </summary>
        public Rectangle OuterRectangle
        {
            get { return this.bounds; }
        }

        /// <summary>
        /// 空判定（幅か高さが0以下）
        /// </summary>
        public bool IsEmpty
        {
            // Negative sizes count as empty, not only zero ones.
            get { return this.bounds.Width <= 0 || this.bounds.Height <= 0; }
        }

        /// <summary>
        /// マスク領域を描画する
        /// </summary>
        public void DrawMask(Graphics g, Pen pen, Brush brush)
        {
            if (this.IsEmpty)
            {
                return;
            }
            // The fill comes first, then the outline. In GDI+ the outline of Bounds runs along
            // Right and Bottom, one pixel past the fill, so with a one-pixel pen the mask covers
            // Width+1 by Height+1 pixels.
            g.FillRectangle(brush, this.bounds);
            g.DrawRectangle(pen, this.bounds);
        }

        /// <summary>
        /// 制御点（左上から時計回りの4隅）
        /// </summary>
        public Point[] GetVertexes()
        {
            if (this.IsEmpty)
            {
                return new Point[0];
            }
            // Right and Bottom are X+Width and Y+Height, one past the last pixel, so (2,3,4,5)
            // gives (2,3), (6,3), (6,8), (2,8).
            Rectangle r = this.bounds;
            return new Point[]
            {
                new Point(r.Left, r.Top),
                new Point(r.Right, r.Top),
                new Point(r.Right, r.Bottom),
                new Point(r.Left, r.Bottom),
            };
        }

        /// <summary>
        /// ROIのコピーを取得する。
        /// </summary>
        public IRoi Clone()
        {
            // The copy starts without subscribers.
            return new RectangleRoi(this.bounds);
        }

        /// <summary>
        /// ROIの要素をコピーする。
        /// </summary>
        public void Copy(IRoi src)
        {
            // The as-cast accepts subclasses and turns null or any other ROI type into the
            // ArgumentException. Assigning through Bounds lets listeners see the change.
            RectangleRoi srcRect = src as RectangleRoi;
            if (srcRect == null)
            {
                throw new ArgumentException();
            }
            this.Bounds = srcRect.bounds;
        }

        protected void OnChanged()
        {
            // Changed is null when nobody has subscribed, so it is checked before invoking.
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }
    }
}
