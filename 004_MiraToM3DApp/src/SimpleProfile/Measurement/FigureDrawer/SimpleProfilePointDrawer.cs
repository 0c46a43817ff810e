/*
 * Draws a measurement point as a filled square of PointSize pixels, centred on the figure's point.
 * The point's micron coordinates are converted to display units and then to pixels. Only the part
 * of the square inside the visible chart area is filled, and that clipped rectangle is left in
 * DrawingBounds. When enabled, editing marks go on the square's top-left and bottom-right corners
 * if those lie inside the area.
 */
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 点描画用クラス。
    /// </summary>
    internal class SimpleProfilePointDrawer : SimpleProfileFigureDrawerBase<ISimpleProfilePoint>, ISimpleProfilePointDrawer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        public SimpleProfilePointDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }

        /// <summary>
        /// 描画したRectangleを取得。
        /// </summary>
        public Rectangle DrawingBounds { get; private set; } = Rectangle.Empty;

        /// <summary>
        /// 点のサイズを取得または設定。
        /// </summary>
        public int PointSize { get; set; }

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト。</param>
        public override void Draw(ProfileChartGraphics g)
        {
            // Reset first, so the early returns leave DrawingBounds empty.
            this.DrawingBounds = Rectangle.Empty;

            if ((this.Figure == null) || (!this.Enabled))
            {
                return;
            }

            //描画サイズを取得。
            int width = this.PointSize;
            int height = this.PointSize;

            //矩形用の整数型に変換してからマイナスする
            //この場合はセンターになるので2で割る
            //(空のだと描画位置がセンターからずれる)
            int widthHarf = width / 2;
            // The integer halves move the centre to the top-left corner. With PointSize 7 the half
            // is 3, so the square covers three pixels on each side of the centre pixel.
            int heightHalf = height / 2;

            //背景チャートの領域
            Rectangle chartBounds = g.DisplayChartBounds;

            Rectangle circleBounds;
            using (Brush brush = new SolidBrush(this.Color))
            {
                //ミクロン単位系に変換する
                double pointX = this.Figure.Point.X;
                double pointY = this.Figure.Point.Y;
                pointX = Calibration.Convert(
                    pointX, CalibrationUnit.Micron, g.XAxisUnit);
                pointY = Calibration.Convert(
                    pointY, CalibrationUnit.Micron, g.YAxisUnit);
                Point circlePoint = g.ValueToPosition(new PointD(pointX, pointY));

                circleBounds = new Rectangle(
                    circlePoint.X - widthHarf,
                    circlePoint.Y - heightHalf,
                    width,
                    height);

                //チャート領域外に表示しないようにする
                if (!chartBounds.IntersectsWith(circleBounds))
                {
                    return;
                }

                // The fill is limited to the chart by intersecting rectangles rather than by a
                // clip region, so a point near an edge is drawn as a partial square.
                this.DrawingBounds = Rectangle.Intersect(circleBounds, chartBounds);
                g.Graphics.FillRectangle(
                    brush,
                    this.DrawingBounds.X,
                    this.DrawingBounds.Y,
                    this.DrawingBounds.Width,
                    this.DrawingBounds.Height);
            }

            // Marks use the corners of the unclipped square. Rectangle.Contains excludes the right
            // and bottom edges, so a corner lying exactly on them gets no mark.
            if (this.IsDrawEditingMark)
            {
                //丸の左上と右下の頂点を編集マーク描画ポイントとする
                Point p1 = circleBounds.Location;
                Point p2 = new Point(circleBounds.Right, circleBounds.Bottom);

                if (chartBounds.Contains(p1))
                {
                    this.DrawEditingMark(g, p1);
                }
                if (chartBounds.Contains(p2))
                {
                    this.DrawEditingMark(g, p2);
                }
            }

        }

        /// <summary>
        /// オブジェクトの複製を生成。
        /// </summary>
        /// <returns>コピーオブジェクト。</returns>
        public override object Clone()
        {
            SimpleProfilePointDrawer clone = new SimpleProfilePointDrawer(this.EditingMarkDrawer);
            this.CopyTo(clone);
            // PointSize is copied here because CopyTo handles only the shared properties.
            clone.PointSize = this.PointSize;
            return clone;
        }
    }
}
