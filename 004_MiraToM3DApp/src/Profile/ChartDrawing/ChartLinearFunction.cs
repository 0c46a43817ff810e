/*
 * Draws the straight line whose y values a LinearFunction gives, across the visible chart and
 * clipped to the display bounds. When units were set with SetUnit and differ from the axes, the
 * function's slope and intercept are rescaled in place and the new units stored, so conversion
 * runs once per unit change. Without units set, the function is used unchanged.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    public class ChartLinearFunction : ChartLine
    {
        LinearFunction linearFunction;
        CalibrationUnit? yUnit;
        /// <summary>
        /// Both are null until SetUnit sets them together, so checking xUnit alone is enough to
        /// read yUnit.
        /// </summary>
        CalibrationUnit? xUnit;


        public LinearFunction LinearFunction
        {
            get { return this.linearFunction; }
            set { this.linearFunction = value; }
        }
        public void SetUnit(CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            this.xUnit = xUnit;
            this.yUnit = yUnit;
        }

        public override void Draw(ProfileChartGraphics g)
        {
            if (this.linearFunction == null) return;

            if (this.xUnit.HasValue)
            {
                if (g.XAxisUnit != this.xUnit.Value || g.YAxisUnit != this.yUnit.Value)
                {
                    double dxRatio = Calibration.Convert(1, this.xUnit.Value, g.XAxisUnit);
                    double dyRatio = Calibration.Convert(1, this.yUnit.Value, g.YAxisUnit);
                    // Slope is y per x, so it scales by the y ratio over the x ratio; the
                    // intercept is a y value and scales by the y ratio alone. For example, dxRatio
                    // 1000 and dyRatio 1 turn slope 2 into 0.002 and leave the intercept
                    // unchanged. This changes the assigned LinearFunction object itself.
                    this.linearFunction.Slope *= (dyRatio / dxRatio);
                    this.linearFunction.Intercept *= dyRatio;

                    this.xUnit = g.XAxisUnit;
                    this.yUnit = g.YAxisUnit;
                }
            }

            RectangleD displayBounds = g.DisplayBoundsValue;

            double xLeft = displayBounds.Left;
            double xRight = displayBounds.Right;
            double yLeft = this.linearFunction.Calc(xLeft);
            double yRight = this.linearFunction.Calc(xRight);

            PointD ptLeft = new PointD(xLeft, yLeft);
            PointD ptRight = new PointD(xRight, yRight);

            // Clipping the span to the display bounds leaves only the visible piece; fewer than
            // two points means the line misses the area.
            PointD[] pts = MiraTo.D2Model.Roi.LineRoiD.GetIntersection(new MiraTo.D2Model.Roi.LineRoiD(ptLeft, ptRight), displayBounds);
            if (pts.Length >= 2)
            {
                Point posLeft = g.ValueToPosition(pts[0]);
                Point posRight = g.ValueToPosition(pts[1]);

                Steema.TeeChart.Drawing.ChartPen orgPen = g.Graphics.Pen;
                using (Steema.TeeChart.Drawing.ChartPen pen = new Steema.TeeChart.Drawing.ChartPen(this.Color))
                {
                    pen.Width = (int)System.Math.Round(this.Thickness, System.MidpointRounding.AwayFromZero);
                    pen.Style = this.Style;

                    try
                    {
                        g.Graphics.Pen = pen;
                        g.Graphics.Line(posLeft, posRight);
                    }
                    finally
                    {
                        g.Graphics.Pen = orgPen;    
                    }
                }

                this.DrawingStartPos = posLeft;
                this.DrawingEndPos = posRight;
            }
            else
            {
                // Empty positions mark that nothing was drawn.
                this.DrawingStartPos = Point.Empty;
                this.DrawingEndPos = Point.Empty;
            }

        }
    }
}
