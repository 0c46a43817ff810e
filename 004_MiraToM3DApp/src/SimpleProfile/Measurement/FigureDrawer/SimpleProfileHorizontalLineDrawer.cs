/*
 * Draws a horizontal line across the full width of the visible chart area, at the height stored in
 * the figure. That height is converted from microns to the Y display unit and then to a pixel row.
 * Nothing is drawn when the row lies outside the area. The pixel endpoints are kept in
 * DrawingLine, and editing marks can be added at both ends.
 */
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 水平線図形描画用クラス。
    /// </summary>
    internal class SimpleProfileHorizontalLineDrawer : SimpleProfileFigureDrawerBase<ISimpleProfileHorizontalLine>, ISimpleProfileLineFigureDrawer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        public SimpleProfileHorizontalLineDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }

        /// <summary>
        /// 描画した線を取得または設定。
        /// </summary>
        public LineRoi DrawingLine { get; private set; } = LineRoi.Empty;

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト。</param>
        public override void Draw(ProfileChartGraphics g)
        {
            // Cleared first, so an early return (no figure, disabled, or off screen) leaves
            // DrawingLine empty instead of holding the previous draw's line.
            this.DrawingLine = LineRoi.Empty;

            if ((this.Figure == null) || (!this.Enabled))
            {
                return;
            }

            //表示エリアの領域を取得
            Rectangle chartBounds = g.DisplayChartBounds;

            //Y軸表示単位
            CalibrationUnit displayUnit = g.YAxisUnit;

            // The figure is read through ISimpleProfileHeightFigure, and the stored Y is in
            // microns.
            double y = ((ISimpleProfileHeightFigure)this.Figure).Y;

            //ミクロン単位から表示単位に変換
            y = Calibration.Convert(y, CalibrationUnit.Micron, displayUnit);

            //y座標を表示位置に変換。
            int valueY = g.CalcYPosValue(y);

            //可視範囲
            int top = chartBounds.Top;
            // Both edges are inclusive: a row equal to Top or Bottom is still drawn.
            int bottom = chartBounds.Bottom;

            //君、表示範囲外だよ。描画しないよ。
            if ((valueY < top) || (valueY > bottom))
            {
                return;
            }

            Point pos1 = new Point(chartBounds.Left, valueY);
            Point pos2 = new Point(chartBounds.Right, valueY);

            // The chart's current pen is saved and restored in finally. The temporary coloured pen
            // therefore never stays on the graphics, even if Line throws.
            ChartPen defPen = g.Graphics.Pen;
            try
            {
                using (ChartPen pen = new ChartPen(this.Color))
                {
                    pen.Width = this.LineWidth;
                    g.Graphics.Pen = pen;
                    g.Graphics.Line(pos1, pos2);
                }
            }
            finally
            {
                g.Graphics.Pen = defPen;
            }

            // Set only after a successful draw, so DrawingLine is non-empty exactly when a line
            // appeared.
            this.DrawingLine = new LineRoi(pos1, pos2);
            if (this.IsDrawEditingMark)
            {
                this.DrawEditingMark(g, pos1);
                this.DrawEditingMark(g, pos2);
            }
        }

        /// <summary>
        /// オブジェクトの複製を生成。
        /// </summary>
        /// <returns>コピーオブジェクト。</returns>
        public override object Clone()
        {
            SimpleProfileHorizontalLineDrawer clone = new SimpleProfileHorizontalLineDrawer(this.EditingMarkDrawer);
            this.CopyTo(clone);
            return clone;
        }


    }
}
