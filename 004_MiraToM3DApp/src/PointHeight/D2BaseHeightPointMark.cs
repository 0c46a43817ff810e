/*
 * Draws a fixed-size white rectangle in the 2D view to mark the base-height point. The size is
 * fixed at construction, SetPoint centres the rectangle on a point, and Draw refreshes the line
 * width from the application scale before painting.
 */
using System.Drawing;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.M3DApp.Common.ViewerModel;

namespace MiraTo.M3DApp.PointHeight
{
    /// <summary>
    /// D2モデルでの矩形の表示を行うクラス(スキニング位置用)
    /// </summary>
    internal class D2BaseHeightPointMark : ID2PointMark, ID2Model
    {
        private readonly D2Rectangle pointRect;
        private readonly Size pointRectSize;

        public D2BaseHeightPointMark(Size size)
        {
            this.pointRectSize = size;
            this.pointRect = new D2Rectangle();
            this.pointRect.Color = Color.White;
            // The region starts at the origin; only SetPoint gives it a real position.
            this.pointRect.Roi = new RectangleRoi(0, 0, pointRectSize.Width, pointRectSize.Height);
        }

        /// <summary>
        /// 有効フラグ
        /// </summary>
        public bool Enabled
        {
            get { return this.pointRect.Enabled; }
            set { this.pointRect.Enabled = value; }
        }

        /// <summary>
        /// 矩形情報
        /// </summary>
        public Rectangle Rectangle
        {
            get { return this.pointRect.Roi.Bounds; }
        }

        /// <summary>
        /// 矩形の色
        /// </summary>
        public Color Color
        {
            set { this.pointRect.Color = value; }
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(Graphics g, Rectangle clipRect)
        {
            // The width is read again on every draw, so a change in application scale takes effect
            // without rebuilding the mark.
            pointRect.Width = M3DApplicationScale.GetLineDrawingWidthF(1);
            this.pointRect.Draw(g, clipRect);
        }

        /// <summary>
        /// 点を設定
        /// </summary>
        public void SetPoint(Point point)
        {
            // Integer halving centres the box. For a 4x4 size at (100,100) the bounds are
            // (98,98,4,4), so with an even size the point sits one pixel right of and below the
            // true middle.
            this.pointRect.Roi.Bounds = new Rectangle(point.X - pointRectSize.Width / 2, point.Y - pointRectSize.Height / 2,
                pointRectSize.Width, pointRectSize.Height);
        }
    }
}
