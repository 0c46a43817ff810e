/*
 * Shows the base-height point in the 3D viewer as a white rectangle drawn by a renderer-bound
 * rectangle model. The size is given at construction and then read back from the rectangle itself,
 * so SetPoint only moves it. Render refreshes the line width from the application scale before
 * each render, and Dispose releases the rectangle model.
 */
using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.ViewerModel;
using D3Rectangle = MiraTo.M3DApp.Common.ViewerModel.D3Rectangle;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.PointHeight
{
    /// <summary>
    /// 3Dモデルでの矩形の表示を行うクラス(スキニング位置用)
    /// </summary>
    internal class D3BaseHeightPointMark : ID3PointMark, ID3Model, IDisposable
    {
        D3Rectangle pointRect;

        public D3BaseHeightPointMark(IRenderer renderer, D3ViewerData data, Size size)
        {
            this.pointRect = new D3Rectangle(renderer, data);
            // The rectangle starts at the origin; SetPoint later centres it on the marked point.
            this.pointRect.Rectangle = new Rectangle(Point.Empty, size);
            this.pointRect.Color = Color.White;
        }

        public void Dispose()
        {
            this.pointRect.Dispose();
            this.pointRect = null;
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
            get { return this.pointRect.Rectangle; }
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
        public void Render()
        {
            // The line width is recomputed on every render, so a scale change applies at once.
            this.pointRect.LineWidth = M3DApplicationScale.GetLineDrawingWidthF(1);
            this.pointRect.Render();
        }

        /// <summary>
        /// 点を設定
        /// </summary>
        public void SetPoint(Point point)
        {
            // The size comes from the current rectangle, so it stays as set in the constructor.
            // With a 6x6 size and point (50,20), the new bounds are (47,17,6,6).
            Size size = this.pointRect.Rectangle.Size;
            this.pointRect.Rectangle = new Rectangle(point.X - size.Width / 2, point.Y - size.Height / 2,
                size.Width, size.Height);
        }
    }
}
