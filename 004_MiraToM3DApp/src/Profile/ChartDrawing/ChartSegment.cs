/*
 * Draws a line segment given in value coordinates, converting it to the axes' units when they
 * differ and clipping it to the visible area. Draw leaves three results behind. DrawingLine is the
 * full segment in pixels. ClipDrawingLine is the visible part in value coordinates, or
 * LineRoiD.Empty. DrawingStartPos and DrawingEndPos are the pixel ends of the clipped part that
 * was drawn.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    public class ChartSegment : ChartLine
    {
        LineRoiD line;
        CalibrationUnit xUnit;
        CalibrationUnit yUnit;

        /// <summary>
        /// The pixel line for the whole segment, computed before clipping, so it can reach outside
        /// the chart.
        /// </summary>
        LineRoi drawingLine;
        LineRoiD clipDrawingLine;


        public LineRoiD Line
        {
            get { return this.line; }
            set { this.line = value; }
        }
        public CalibrationUnit XUnit
        {
            get { return this.xUnit; }
            set { this.xUnit = value; }
        }
        public CalibrationUnit YUnit
        {
            get { return this.yUnit; }
            set { this.yUnit = value; }
        }
        public LineRoi DrawingLine
        {
            get { return this.drawingLine; }
        }
        public LineRoiD ClipDrawingLine
        {
            get { return this.clipDrawingLine; }
        }


        public override void Draw(ProfileChartGraphics g)
        {
            if (g.XAxisUnit != this.xUnit || g.YAxisUnit != this.yUnit)
            {
                // The converted line replaces the stored one and the axis units are adopted, so
                // conversion runs only when the axis units change.
                this.line = CalibrationUtility.Convert(this.line, this.xUnit, this.yUnit, g.XAxisUnit, g.YAxisUnit);
                this.xUnit = g.XAxisUnit;
                this.yUnit = g.YAxisUnit;
            }

            PointD start = this.line.Start;
            PointD end = this.line.End;

            Point startPos = g.ValueToPosition(start);
            Point endPos = g.ValueToPosition(end);

            this.drawingLine = new LineRoi(startPos, endPos);

            RectangleD displayBounds = g.DisplayBoundsValue;
            PointD[] intersections = LineRoiD.GetIntersection(this.line, displayBounds);

            // With no intersection nothing is drawn, and DrawingStartPos and DrawingEndPos keep
            // the values from an earlier draw.
            if (intersections.Length == 0)
            {
                this.clipDrawingLine = LineRoiD.Empty;
                return;
            }

            this.clipDrawingLine = new LineRoiD(intersections[0], intersections[1]);


            Point clipDrawingStartPos = g.ValueToPosition(intersections[0]);
            Point clipDrawingEndPos = g.ValueToPosition(intersections[1]);

            Steema.TeeChart.Drawing.ChartPen orgPen = g.Graphics.Pen;
            using (Steema.TeeChart.Drawing.ChartPen pen = new Steema.TeeChart.Drawing.ChartPen(this.Color))
            {
                pen.Width = (int)System.Math.Round(this.Thickness, System.MidpointRounding.AwayFromZero);
                pen.Style = this.Style;
                // The dash pattern from ChartLine is applied here along with the style.
                pen.DashPattern = this.DashPattern;

                g.Graphics.Pen = pen;
                try
                {
                    g.Graphics.Line(clipDrawingStartPos, clipDrawingEndPos);
                }
                finally
                {
                    // Restored in finally so the shared pen is put back even if drawing throws.
                    g.Graphics.Pen = orgPen;
                }
            }

            this.DrawingStartPos = clipDrawingStartPos;
            this.DrawingEndPos = clipDrawingEndPos;
        }
    }
}
