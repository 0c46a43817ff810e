/*
 * Draws a vertical line at a stored X value across the whole visible value range of the profile
 * chart, using the inherited color, thickness and style, and records the line's screen end points.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    internal class ChartVerticalLine : ChartLine
    {
        /// <summary>横方向の座標値</summary>
        private double x;
        /// <summary>横方向の座標値</summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }
        private CalibrationUnit xUnit;
        public CalibrationUnit XUnit
        {
            get { return xUnit; }
            set { xUnit = value; }
        }
        /// <summary>
        /// 描画する。
        /// </summary>
        public override void Draw(ProfileChartGraphics g)
        {
            // X is converted into the axis unit in place and the new unit is stored, so later
            // draws in the same unit do not convert again.
            if (g.XAxisUnit != xUnit)
            {
                x = Calibration.Convert(x, xUnit, g.XAxisUnit);
                xUnit = g.XAxisUnit;
            }

            // Top and bottom of the visible value range, so the line spans the full visible height
            // at any zoom.
            RectangleD display = g.DisplayBoundsValue;
            PointD startOnChart = new PointD(x, display.Top);
            PointD endOnChart = new PointD(x, display.Bottom);

            Point start = g.ValueToPosition(startOnChart);
            Point end = g.ValueToPosition(endOnChart);

            // The chart's pen is swapped in for this line only and restored in finally, even if
            // drawing throws.
            ChartPen oldPen = g.Graphics.Pen;
            using (ChartPen pen = new ChartPen(this.Color))
            {
                // Thickness is rounded half away from zero: 1.5 gives 2, and 2.5 gives 3.
                pen.Width = (int)Math.Round(Thickness, MidpointRounding.AwayFromZero);
                pen.Style = this.Style;
                g.Graphics.Pen = pen;
                try
                {
                    g.Graphics.Line(start, end);
                }
                finally
                {
                    g.Graphics.Pen = oldPen;
                }
            }
            // The screen end points of this draw are kept on the base class.
            this.DrawingStartPos = start;
            this.DrawingEndPos = end;
        }
    }
}
