/*
 * Holds an ordered vertex list and an open/closed flag for a free-form region, and raises Changed
 * after each edit so that drawings can refresh. Emptiness and the bounding box are computed from
 * the vertices on each call rather than stored. Clone and Copy move the vertices and the flag
 * between instances, and Dispose drops every Changed subscriber.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 点列で囲む自由形状のROI。Closed のとき多角形、そうでなければ折れ線。
    /// </summary>
    public class FreeRoi : IRoi, IDisposable
    {
        private List<Point> vertexes = new List<Point>();
        private bool closed;

        public event EventHandler Changed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FreeRoi()
        {
        }

        public virtual void Dispose()
        {
            this.Changed = null;
        }

        /// <summary>
        /// 頂点
        /// </summary>
        public Point[] Vertexes
        {
            // Returns a new array, so editing it does not change the ROI; edits must go through
            // AddVertex, Offset and the other methods.
            get { return this.vertexes.ToArray(); }
        }

        /// <summary>
        /// 頂点数
        /// </summary>
        public int VertexCount
        {
            get { return this.vertexes.Count; }
        }

        /// <summary>
        /// 閉じた多角形かどうか
        /// </summary>
        public bool Closed
        {
            get { return this.closed; }
            set
            {
                // Setting the same value raises no Changed.
                if (this.closed == value)
                {
                    return;
                }
                this.closed = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// 空判定（頂点を囲む矩形に幅か高さがない）
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                Rectangle outer = this.OuterRectangle;
                // A single vertex, or vertices that all lie on one horizontal or vertical line,
                // gives zero width or height and counts as empty.
                return outer.Width <= 0 || outer.Height <= 0;
            }
        }

        /// <summary>
        /// 頂点を囲む矩形（右端・下端の頂点を含む大きさ）
        /// </summary>
        public Rectangle OuterRectangle
        {
            get
            {
                if (this.vertexes.Count == 0)
                {
                    return Rectangle.Empty;
                }
                int left = int.MaxValue;
                int top = int.MaxValue;
                int right = int.MinValue;
                int bottom = int.MinValue;
                foreach (Point pt in this.vertexes)
                {
                    left = Math.Min(left, pt.X);
                    top = Math.Min(top, pt.Y);
                    right = Math.Max(right, pt.X);
                    bottom = Math.Max(bottom, pt.Y);
                }
                // FromLTRB makes Width = right - left: vertices (0, 0) and (10, 5) give a 10 x 5
                // rectangle with the far vertices on its right and bottom edges.
                return Rectangle.FromLTRB(left, top, right, bottom);
            }
        }

        /// <summary>
        /// 頂点を追加する
        /// </summary>
        public void AddVertex(Point pt)
        {
            this.vertexes.Add(pt);
            this.OnChanged();
        }

        /// <summary>
        /// 頂点をまとめて追加する
        /// </summary>
        public void AddVertexes(Point[] pts)
        {
            // Raises Changed once for the whole batch; a null array throws from AddRange before
            // any event.
            this.vertexes.AddRange(pts);
            this.OnChanged();
        }

        /// <summary>
        /// 頂点をすべて消す
        /// </summary>
        public void ClearVertexes()
        {
            // Clearing an empty list raises nothing, unlike Offset, which raises Changed even with
            // no vertices or a zero shift.
            if (this.vertexes.Count == 0)
            {
                return;
            }
            this.vertexes.Clear();
            this.OnChanged();
        }

        /// <summary>
        /// 全頂点を平行移動する
        /// </summary>
        public void Offset(int x, int y)
        {
            for (int i = 0; i < this.vertexes.Count; i++)
            {
                this.vertexes[i] = new Point(this.vertexes[i].X + x, this.vertexes[i].Y + y);
            }
            this.OnChanged();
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
            Point[] points = this.Vertexes;
            // Fills first and then outlines, so the edge stays visible over the fill; both calls
            // close the polygon regardless of Closed.
            g.FillPolygon(brush, points);
            g.DrawPolygon(pen, points);
        }

        /// <summary>
        /// 制御点
        /// </summary>
        public Point[] GetVertexes()
        {
            return this.Vertexes;
        }

        /// <summary>
        /// ROIのコピーを取得する。
        /// </summary>
        public IRoi Clone()
        {
            // The copy starts with no Changed subscribers, and setting its fields directly raises
            // no event.
            FreeRoi roi = new FreeRoi();
            roi.vertexes.AddRange(this.vertexes);
            roi.closed = this.closed;
            return roi;
        }

        /// <summary>
        /// ROIの要素をコピーする。
        /// </summary>
        public void Copy(IRoi src)
        {
            // A null source or another ROI type gives null here and throws.
            FreeRoi srcFree = src as FreeRoi;
            if (srcFree == null)
            {
                throw new ArgumentException();
            }
            this.vertexes.Clear();
            this.vertexes.AddRange(srcFree.vertexes);
            this.closed = srcFree.closed;
            // Changed is raised once, after both the vertices and the flag are replaced, so
            // handlers see a consistent state.
            this.OnChanged();
        }

        protected void OnChanged()
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }
    }
}
