/*
 * Draws a horizontal line at value Y across the full visible width of the chart. When Y is held in
 * a unit other than the Y axis's, it is converted first. The line's pixel ends are then recorded
 * in DrawingStartPos and DrawingEndPos.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    class ChartHorizontalLine : ChartLine
    {
        double y;
        CalibrationUnit yUnit;


        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
        public CalibrationUnit YUnit
        {
            get { return this.yUnit; }
            set { this.yUnit = value; }
        }

        public override void Draw(ProfileChartGraphics g)
        {
            if (g.YAxisUnit != this.yUnit)
            {
                // The converted value and the axis unit replace the stored ones. Later draws skip
                // conversion until the axis unit changes again, and the pre-conversion value is
                // not kept.
                this.y = Calibration.Convert(this.y, this.yUnit, g.YAxisUnit);
                this.yUnit = g.YAxisUnit;
            }

            RectangleD displayBounds = g.DisplayBoundsValue;

            PointD ptLeft = new PointD(displayBounds.Left, this.y);
            PointD ptRight = new PointD(displayBounds.Right, this.y);

            Point posLeft = g.ValueToPosition(ptLeft);
            Point posRight = g.ValueToPosition(ptRight);

            ChartPen orgPen = g.Graphics.Pen;
            using (ChartPen pen = new ChartPen(this.Color))
            {
                // Thickness rounds half away from zero: 1.5 gives a width of 2, and 2.5 gives 3.
                pen.Width = (int)Math.Round(this.Thickness, MidpointRounding.AwayFromZero);
                pen.Style = this.Style;
                g.Graphics.Pen = pen;
                try
                {
                    g.Graphics.Line(posLeft, posRight);
                }
                finally
                {
                    // Restored in finally so the shared graphics pen is put back even if drawing
                    // throws.
                    g.Graphics.Pen = orgPen;    
                }
                
            }

            this.DrawingStartPos = posLeft;
            this.DrawingEndPos = posRight;
        }
    }
}
