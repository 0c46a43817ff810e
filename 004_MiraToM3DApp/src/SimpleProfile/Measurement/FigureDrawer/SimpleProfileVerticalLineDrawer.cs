/*
 * Draws a vertical line across the full height of the visible chart area, at the X position stored
 * in the figure. That position is converted from microns to the X display unit and then to a pixel
 * column. Nothing is drawn when the column lies outside the area. The pixel endpoints are kept in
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
    /// 垂直線図形描画用クラス。
    /// </summary>
    internal class SimpleProfileVerticalLineDrawer : SimpleProfileFigureDrawerBase<ISimpleProfileVerticalLine>, ISimpleProfileLineFigureDrawer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        public SimpleProfileVerticalLineDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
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

            //X軸表示単位
            CalibrationUnit displayUnit = g.XAxisUnit;

            double x = this.Figure.X;

            //ミクロン単位から表示単位に変換
            x = Calibration.Convert(x, CalibrationUnit.Micron, displayUnit);

            //x座標を表示位置に変換。
            int valueX = g.CalcXPosValue(x);

            //可視範囲
            int left = chartBounds.Left;
            // Both edges are inclusive: a column equal to Left or Right is still drawn.
            int right = chartBounds.Right;

            //君、表示範囲外だよ。描画しないよ。
            if ((valueX < left) || (valueX > right))
            {
                return;
            }

            Point pos1 = new Point(valueX, chartBounds.Top);
            Point pos2 = new Point(valueX, chartBounds.Bottom);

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
            SimpleProfileVerticalLineDrawer clone = new SimpleProfileVerticalLineDrawer(this.EditingMarkDrawer);
            this.CopyTo(clone);
            return clone;
        }


    }
}
