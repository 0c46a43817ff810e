/*
 * Draws an unbounded straight line, stored in microns as A·x + B·y + C = 0, cut to the visible
 * chart area. The visible value range is converted to microns, and two points on the line are
 * taken at the range's edges. The segment between them is intersected with the range, and the two
 * crossing points are converted back to display units and pixels before drawing. The pixel
 * endpoints go to DrawingLine and can carry editing marks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;

    /// <summary>
    /// 線図形描画用クラス。
    /// </summary>
    internal class SimpleProfileLineFigureDrawer : SimpleProfileFigureDrawerBase<ISimpleProfileLine>, ISimpleProfileLineFigureDrawer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        public SimpleProfileLineFigureDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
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
            this.DrawingLine = LineRoi.Empty;

            if ((this.Figure == null) || (!this.Enabled))
            {
                return;
            }

            Line line = this.Figure.Line;
            // Solving for y gives slope -A/B and intercept -C/B. For example, A=1, B=-2, C=4 gives
            // y = 0.5x + 2.
            double a = -(line.A / line.B);
            double z = -(line.C / line.B);
            LinearFunction func = new LinearFunction(a, z);

            //TEE上で表示できる範囲を取得
            RectangleD bounds = g.DisplayBoundsValue;
            // The visible range comes in axis display units and is converted to microns, so it
            // matches the units of the line coefficients.
            double left = bounds.Left;
            double right = bounds.Right;
            double top = bounds.Top;
            double bottom = bounds.Bottom;

            //ミクロン単位に変換
            left = Calibration.Convert(left, g.XAxisUnit, CalibrationUnit.Micron);
            right = Calibration.Convert(right, g.XAxisUnit, CalibrationUnit.Micron);
            top = Calibration.Convert(top, g.YAxisUnit, CalibrationUnit.Micron);
            bottom = Calibration.Convert(bottom, g.YAxisUnit, CalibrationUnit.Micron);

            //ミクロン単位のRectangleDを作成
            RectangleD displayBounds = new RectangleD(left, top, right - left, bottom - top);

            //AとBをそれぞれ算出
            double x1, x2, y1, y2;
            //x軸に平行。
            if (line.A == 0)
            {
                // A equal to 0 means a horizontal line y = -C/B, spanned from the left to the
                // right edge.
                y1 = y2 = -(line.C / line.B);
                x1 = left;
                x2 = right;
            }
            //y軸に平行
            else if (line.B == 0)
            {
                // B equal to 0 means a vertical line x = -C/A, spanned from the top to the bottom
                // edge.
                x1 = x2 = -(line.C / line.A);
                y1 = top;
                y2 = bottom;
            }
            else
            {
                // Otherwise the line is evaluated at both horizontal edges. The resulting y values
                // can lie outside the visible range, and the intersection below trims them.
                x1 = left;
                x2 = right;
                y1 = func.Calc(x1);
                y2 = func.Calc(x2);
            }

            PointD p1 = new PointD(x1, y1);
            PointD p2 = new PointD(x2, y2);

            //線とchartBoundsが交差した点を算出する
            PointD[] pp = LineRoiD.GetIntersection(
                new LineRoiD(p1, p2),
                displayBounds);

            // Fewer than two crossing points means nothing is drawn and DrawingLine stays empty.
            if (pp.Length < 2)
            {
                return;
            }

            //表示軸単位に変換する
            PointD newpp1 =
                Common.Utility.CalibrationUtility.Convert(
                pp[0], CalibrationUnit.Micron, CalibrationUnit.Micron, g.XAxisUnit, g.YAxisUnit);
            // Each crossing point goes from microns to the display unit of its axis, X and Y
            // separately, before ValueToPosition maps it to pixels.
            PointD newpp2 =
                Common.Utility.CalibrationUtility.Convert(
                pp[1], CalibrationUnit.Micron, CalibrationUnit.Micron, g.XAxisUnit, g.YAxisUnit);

            //表示位置に変換する
            Point pos1 = g.ValueToPosition(newpp1);
            Point pos2 = g.ValueToPosition(newpp2);

            // The pen is saved and restored in finally, so the coloured pen does not stay on the
            // chart graphics.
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

            // DrawingLine records the segment cut to the visible area, not the whole line.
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
            SimpleProfileLineFigureDrawer clone = new SimpleProfileLineFigureDrawer(this.EditingMarkDrawer);
            this.CopyTo(clone);
            return clone;
        }

    }
}
