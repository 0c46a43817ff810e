/*
 * Draws helper lines that carry a measurement line over to where its label sits: an arrow line
 * through the label, parallel to the measurement line, and two extension segments joining the
 * measurement line's ends to that arrow line. Draw first finds the two foot points p1 and p2. It
 * then gives all three output figures the measurement line's units and new coordinates, and draws
 * them in the order arrow line, first extension, second extension. For a slanted line the
 * extension direction is chosen to look perpendicular on screen, which needs the chart's
 * value-to-pixel mapping because the axes are scaled independently.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;

    /// <summary>
    /// チャートの線を補助する線の座標を計算して取得する機能を提供します。
    /// </summary>
    public static class AdditionalLineDrawer
    {
        /// <summary>
        /// ラベルの位置まで計測線を延長する補助線を描画します。
        /// </summary>
        /// <param name="g"></param>
        public static void Draw(ProfileChartGraphics g, ChartSegment measurementLine, ChartLabel label, ChartArrowLine additionalLine,ChartSegment additionalLine1, ChartSegment additionalLine2)
        {
            PointD p1;
            PointD p2;
            // Vertical measurement line: the arrow line is vertical through the label's X.
            // Example: line (2,0)-(2,5) with label at (7,3) gives p1=(7,0) and p2=(7,5).
            if (measurementLine.Line.Vector.X == 0)
            {
                p1 = new PointD(label.Location.X, measurementLine.Line.Start.Y);
                p2 = new PointD(label.Location.X, measurementLine.Line.End.Y);
            }
            else if (measurementLine.Line.Vector.Y == 0)
            {
                // Horizontal measurement line: p1 and p2 keep the end X values and take the
                // label's Y.
                p1 = new PointD(measurementLine.Line.Start.X, label.Location.Y);
                p2 = new PointD(measurementLine.Line.End.X, label.Location.Y);
            }
            else
            {
                // Slanted line: a perpendicular in value space would not look perpendicular once X
                // and Y are scaled differently, so the direction is worked out in pixels and
                // mapped back to values.
                Point sp, ep;
                double angle2;
                RectangleD rect;
                rect = g.DisplayBoundsValue;

                // The value-space slope defines a helper line from the left edge, starting at the
                // top for a non-negative slope and at the bottom otherwise. It is cut to the
                // visible rectangle so its two ends can be turned into pixels sp and ep.
                double angle1 = (measurementLine.Line.Vector.Y / measurementLine.Line.Vector.X);
                double f1x1 = rect.Left;
                double f1y1 = angle1 >= 0 ? (double)rect.Top : (double)rect.Bottom;
                double f1x2 = (double)rect.Right;
                double f1y2 = (double)(rect.Right - rect.Left) * angle1 + f1y1;
                PointD[] side = LineRoiD.GetIntersection(new LineRoiD(f1x1, f1y1, f1x2, f1y2), rect);

                sp = g.ValueToPosition(side[0]);
                ep = g.ValueToPosition(side[1]);

                // If both ends land on the same pixel row the line looks horizontal, so the
                // negative reciprocal is taken directly in value space.
                if (ep.Y == sp.Y)
                {
                    angle2 = -1 / ((double)measurementLine.Line.Vector.Y / (double)measurementLine.Line.Vector.X);
                }
                else
                {
                    // The negative reciprocal of the pixel slope gives the on-screen
                    // perpendicular. If the line looks vertical (equal pixel X), the 0 default
                    // makes the perpendicular horizontal.
                    double displayAngle1 = 0;
                    if (ep.X != sp.X)
                    {
                        displayAngle1 = -1 / ((double)(ep.Y - sp.Y) / (double)(ep.X - sp.X));
                    }
                    // A pixel line with that slope is laid across the plot area and its two ends
                    // are converted back to values. Their slope is the value-space direction that
                    // appears perpendicular.
                    Rectangle drect = g.DisplayChartBounds;
                    double f2x1 = (double)drect.Left;
                    double f2y1 = displayAngle1 >= 0 ? (double)drect.Top : (double)drect.Bottom;
                    double f2x2 = (double)drect.Right;
                    double f2y2 = (int)System.Math.Round((double)(drect.Right - drect.Left) * displayAngle1 + f2y1);
                    PointD op1 = g.PositionToValue(new Point((int)f2x1, (int)f2y1));
                    PointD op2 = g.PositionToValue(new Point((int)f2x2, (int)f2y2));

                    angle2 = (op2.Y - op1.Y) / (op2.X - op1.X);
                }

                PointD vectorLine = measurementLine.Line.Vector;
                // p1 and p2 are where lines through the measurement line's start and end, in that
                // direction, meet the line through the label that has the measurement line's
                // slope.
                LinearFunction labelLineFunction = new LinearFunction(vectorLine.Y / vectorLine.X, label.Location);
                LinearFunction line1Function = new LinearFunction(angle2, measurementLine.Line.Start);
                p1 = labelLineFunction.GetIntersectionD(line1Function);
                LinearFunction line2Function = new LinearFunction(angle2, measurementLine.Line.End);
                p2 = labelLineFunction.GetIntersectionD(line2Function);
            }

            //追加線を描画する
            additionalLine1.XUnit = measurementLine.XUnit;
            // Every output figure takes the measurement line's units, so its coordinates are read
            // in the same units as p1 and p2.
            additionalLine1.YUnit = measurementLine.YUnit;
            additionalLine1.Line = new LineRoiD(measurementLine.Line.Start, p1);
            additionalLine2.XUnit = measurementLine.XUnit;
            additionalLine2.YUnit = measurementLine.YUnit;
            additionalLine2.Line = new LineRoiD(measurementLine.Line.End, p2);
            additionalLine.XUnit = measurementLine.XUnit;
            additionalLine.YUnit = measurementLine.YUnit;
            additionalLine.Line = new LineRoiD(p1, p2);

            additionalLine.Draw(g);
            additionalLine1.Draw(g);
            additionalLine2.Draw(g);
        }
    }
}
