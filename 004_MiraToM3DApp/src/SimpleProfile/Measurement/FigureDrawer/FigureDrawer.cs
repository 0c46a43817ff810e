/*
 * Draws simple-profile measurement figures onto a profile chart: a circle, an angle arc, a curve,
 * a filled polygon and a shaded horizontal band. In most drawers, Draw returns early when the
 * figure is null or disabled. Otherwise it converts the figure's values from Pixel units into the
 * chart's axis units and maps them to screen positions with ValueToPosition. It then clips to
 * DisplayChartBounds, draws with a temporary pen or brush, and restores the previous pen, brush
 * and clip in a finally block. The screen geometry actually drawn is published through Drawing*
 * properties, and Clone builds a new drawer sharing the same EditingMarkDrawer and copies state
 * with CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// Hands the figure's circle to ChartCircle and afterwards exposes the top and bottom point
    /// arrays that ChartCircle produced while drawing.
    /// </summary>
    internal class SimpleProfileCircleDrawer : SimpleProfileFigureDrawerBase<ISimpleProfileCircle>
    {
        public SimpleProfileCircleDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer) { }

        public Point[] DrawingPoints1 { get; private set; }
        public Point[] DrawingPoints2 { get; private set; }

        public override void Draw(ProfileChartGraphics g)
        {
            if (Figure == null || !Enabled || Figure.Circle.IsEmpty) { return; }
            DrawingPoints1 = null;
            DrawingPoints2 = null;

            // The circle is passed in Pixel unit, the same unit the other drawers treat as the
            // figure's storage unit before converting to axis units.
            var cc = new ChartCircle();
            {
                cc.Center = Figure.Circle.Center;
                cc.Radius = Figure.Circle.Radius;
                cc.Unit = CalibrationUnit.Pixel;
                cc.Color = Color;
                cc.Thickness = LineWidth;
            }

            // Clearing and then clipping to the chart bounds keeps the circle inside the plot
            // area; UnClip in finally restores clipping even when drawing throws.
            g.Graphics.ClearClipRegions();
            try
            {
                g.Graphics.ClipRectangle(g.DisplayChartBounds);
                cc.Draw(g);
            }
            catch
            {
                throw;
            }
            finally
            {
                g.Graphics.UnClip();
            }

            // The point arrays are assigned only after a successful draw, so they stay null when
            // ChartCircle.Draw throws.
            DrawingPoints1 = cc.DrawingTopPoints;
            DrawingPoints2 = cc.DrawingBottomPoints;
        }

        public override object Clone()
        {
            var t = GetType();
            var clone = new SimpleProfileCircleDrawer(EditingMarkDrawer);
            CopyTo(clone);
            return clone;
        }
    }
    /// <summary>
    /// Draws the arc of an angle figure around its center point, choosing the shorter arc between
    /// the StartAngle and EndAngle rays, and records the arc's screen geometry and end positions.
    /// </summary>
    internal class SimpleProfileAngleArcDrawer : SimpleProfileFigureDrawerBase<SimpleProfileAngleArc>
    {
        #region Properties

        /// <summary>
        /// NaN and Empty mean "nothing drawn"; Draw resets all six properties first, so a call that
        /// returns early leaves them in this state.
        /// </summary>
        public double DrawingStartAngle { get; private set; } = double.NaN;
        public double DrawingSweepAngle { get; private set; } = double.NaN;
        public Point DrawingCenter { get; private set; } = Point.Empty;
        public double DrawingRadius { get; private set; } = double.NaN;

        public Point DrawingStartPos { get; private set; } = Point.Empty;
        public Point DrawingEndPos { get; private set; } = Point.Empty;

        #endregion

        public SimpleProfileAngleArcDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer) { }

        public override void Draw(ProfileChartGraphics g)
        {
            DrawingStartAngle = double.NaN;
            DrawingSweepAngle = double.NaN;
            DrawingCenter = Point.Empty;
            DrawingRadius = double.NaN;
            DrawingStartPos = Point.Empty;
            DrawingEndPos = Point.Empty;

            if (Figure == null || !Enabled)
            { return; }

            var cpv = Figure.CenterPoint.Point;
            // A NaN center point means the figure has no position yet, so nothing is drawn.
            if (cpv.IsNaN)
            { return; }
            var cpvXY = CalibrationUtility.Convert(cpv, CalibrationUnit.Pixel, CalibrationUnit.Pixel, g.XAxisUnit, g.YAxisUnit);
            var cp = g.ValueToPosition(cpvXY);

            var mpv = Figure.MeasurementPoint;
            var mpvXY = CalibrationUtility.Convert(mpv, CalibrationUnit.Pixel, CalibrationUnit.Pixel, g.XAxisUnit, g.YAxisUnit);
            var mp = g.ValueToPosition(mpvXY);

            // The radius is the on-screen distance from the center to the measurement point, so
            // the arc passes through that point. Example: center (100,100) and measurement point
            // (103,104) give d = 5 and bounds (95,95,10,10).
            var d = Geometrical.CalculateDistance(new PointD(mp.X, mp.Y), new PointD(cp.X, cp.Y));
            var left = (int)Math.Round(cp.X - d, MidpointRounding.AwayFromZero);
            var right = (int)Math.Round(cp.X + d, MidpointRounding.AwayFromZero);
            var upper = (int)Math.Round(cp.Y - d, MidpointRounding.AwayFromZero);
            var lower = (int)Math.Round(cp.Y + d, MidpointRounding.AwayFromZero);
            var ellipseBounds = new Rectangle(left, upper, right - left, lower - upper);

            var r = g.DisplayChartBounds;
            // Skips drawing when the square around the full circle does not touch the chart area.
            if (!r.IntersectsWith(ellipseBounds))
            { return; }

            // The start angle is applied in Pixel value space, and the ray is extended by the
            // larger of the display width and height so its far point gives a usable direction.
            // The direction of the screen line from cp to that point is then measured, so unequal
            // axis scaling is reflected in the drawn angle.
            var l1 = Figure.StartAngle;
            var p1v = g.DisplayBoundsValue;
            var p1w = Calibration.Convert(p1v.Width, g.XAxisUnit, CalibrationUnit.Pixel);
            var p1h = Calibration.Convert(p1v.Height, g.YAxisUnit, CalibrationUnit.Pixel);
            var p1m = Math.Max(p1w, p1h);
            var p1x = Math.Cos(l1) * p1m;
            var p1y = Math.Sin(l1) * p1m;
            var p1vp = new PointD(cpv.X + p1x, cpv.Y + p1y);
            var p1vpXY = CalibrationUtility.Convert(p1vp, CalibrationUnit.Pixel, CalibrationUnit.Pixel, g.XAxisUnit, g.YAxisUnit);
            var p1p = g.ValueToPosition(p1vpXY);

            var l2 = Figure.EndAngle;
            // Repeats the same construction for EndAngle; p2w and p2h are computed from the same
            // inputs as p1w and p1h.
            var p2w = Calibration.Convert(p1v.Width, g.XAxisUnit, CalibrationUnit.Pixel);
            var p2h = Calibration.Convert(p1v.Height, g.YAxisUnit, CalibrationUnit.Pixel);
            var p2m = Math.Max(p2w, p2h);
            var p2x = Math.Cos(l2) * p2m;
            var p2y = Math.Sin(l2) * p2m;
            var p2vp = new PointD(cpv.X + p2x, cpv.Y + p2y);
            var p2vpXY = CalibrationUtility.Convert(p2vp, CalibrationUnit.Pixel, CalibrationUnit.Pixel, g.XAxisUnit, g.YAxisUnit);
            var p2p = g.ValueToPosition(p2vpXY);

            var line1 = new LineRoiD(cp, p1p);
            var line2 = new LineRoiD(cp, p2p);

            // Any exception while computing the arc angles ends Draw with the properties still in
            // their reset state.
            double startAngle1, sweepAngle1;
            try
            {
                CalcurateDrawArcAngle(line1, line2, out startAngle1, out sweepAngle1);
            }
            catch
            {
                return;
            }
            // Arc takes degrees, while the Drawing* angle properties keep the radian values.
            var startAngle = MathUtility.RadianToDegree(startAngle1);
            var sweepAngle = MathUtility.RadianToDegree(sweepAngle1);

            var curpen = g.Graphics.Pen;
            using (var pen = new ChartPen(Color))
            {
                pen.Width = LineWidth;
                g.Graphics.Pen = pen;
                g.Graphics.ClearClipRegions();
                try
                {
                    g.Graphics.ClipRectangle(r);

                    // The end positions lie on the screen circle of radius d at the start angle
                    // and at start plus sweep, rounded away from zero to whole pixels.
                    var x = startAngle1;
                    var cosx = Math.Cos(x) * d;
                    var sinx = Math.Sin(x) * d;
                    DrawingStartPos = new Point(cp.X + (int)Math.Round(cosx, MidpointRounding.AwayFromZero),
                                                cp.Y + (int)Math.Round(sinx, MidpointRounding.AwayFromZero));

                    var x2 = startAngle1 + sweepAngle1;
                    var cosx2 = Math.Cos(x2) * d;
                    var sinx2 = Math.Sin(x2) * d;
                    DrawingEndPos = new Point(cp.X + (int)Math.Round(cosx2, MidpointRounding.AwayFromZero),
                                              cp.Y + (int)Math.Round(sinx2, MidpointRounding.AwayFromZero));

                    // When both ends round to the same pixel, no arc is drawn, but the center,
                    // angles and radius are still recorded below.
                    if (DrawingStartPos != DrawingEndPos)
                    {
                        g.Graphics.Arc(ellipseBounds, (float)startAngle, (float)sweepAngle);
                    }

                    DrawingCenter = cp;
                    DrawingStartAngle = startAngle1;
                    DrawingSweepAngle = sweepAngle1;
                    DrawingRadius = d;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // This finally runs inside the using block, so the previous pen is back in
                    // place before the temporary pen is disposed.
                    g.Graphics.Pen = curpen;
                    g.Graphics.UnClip();
                }
            }

            // Editing marks are drawn after clipping is removed, and only for end positions inside
            // the chart bounds.
            if (IsDrawEditingMark)
            {
                if (r.Contains(DrawingStartPos))
                {
                    DrawEditingMark(g, DrawingStartPos);
                }

                if (r.Contains(DrawingEndPos))
                {
                    DrawEditingMark(g, DrawingEndPos);
                }
            }
        }

        public override object Clone()
        {
            var clone = new SimpleProfileAngleArcDrawer(EditingMarkDrawer);
            CopyTo(clone);
            return clone;
        }


        /// <summary>
        /// Returns the shorter arc between two rays as a start and a positive sweep in radians.
        /// Example: a1 = 0.5 and a2 = 6.0 give a difference of 5.5, which is more than π, so the
        /// arc starts at 6.0 with sweep 2π − 5.5 ≈ 0.78 and ends at 0.5 after wrapping past zero.
        /// </summary>
        private static void CalcurateDrawArcAngle(LineRoiD l1, LineRoiD l2, out double startAngle, out double sweepAngle)
        {
            var a1 = GetLineAngle(l1);
            var a2 = GetLineAngle(l2);
            startAngle = Math.Min(a1, a2);
            sweepAngle = Math.Abs(a1 - a2);
            if (sweepAngle > Math.PI)
            {
                startAngle = Math.Max(a1, a2);
                sweepAngle = 2 * Math.PI - sweepAngle;
            }
        }
        /// <summary>
        /// Measures the line against the unit x direction and mirrors the result to 2π − a when the
        /// line's vector has negative Y. Rays on either side of the x axis therefore get distinct
        /// angles within one full turn.
        /// </summary>
        private static double GetLineAngle(LineRoiD line)
        {
            var a = LineRoiD.GetAngle(new LineRoiD(0, 0, 1, 0), line);
            if (line.Vector.Y < 0)
            {
                a = 2 * Math.PI - a;
            }
            return a;
        }
    }
    /// <summary>
    /// Draws a curve figure as a polyline limited to the points needed to span the chart's
    /// horizontal extent, caching the unit-converted points between calls.
    /// </summary>
    internal abstract class SimpleProfileCurveDrawerBase<T> : SimpleProfileFigureDrawerBase<T>, ISimpleProfileCurveDrawer
        where T : ISimpleProfileCurve
    {
        /// <summary>
        /// The cache key is the figure's X and Y array references plus the axis units; wave holds
        /// the points converted to those units.
        /// </summary>
        private double[] xArray;
        private double[] yArray;
        private CalibrationUnit xUnit;
        private CalibrationUnit yUnit;
        private PointD[] wave;

        protected SimpleProfileCurveDrawerBase(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }


        public Point[] DrawingPoints { get; private set; }

        public override void Draw(ProfileChartGraphics g)
        {
            DrawingPoints = null;
            if (Figure == null || !Enabled)
            {
                xArray = null;
                yArray = null;
                wave = null;
                return;
            }

            // Array references are compared, not contents, so the cache is rebuilt only when the
            // figure supplies different arrays or the axis units change.
            if (xArray != Figure.XValues || yArray != Figure.YValues || xUnit != g.XAxisUnit || yUnit != g.YAxisUnit)
            {
                xArray = null;
                yArray = null;
                wave = null;
                var xVal = Figure.XValues;
                var yVal = Figure.YValues;
                // With either array null the cache stays cleared, so the next Draw tries to
                // rebuild it again.
                if (xVal == null || yVal == null)
                {
                    return;
                }
                // The point count comes from Figure.Count, so both arrays must hold at least that
                // many values.
                var vs = new PointD[Figure.Count];
                for (var i = 0; i < vs.Length; i++)
                {
                    var x = xVal[i];
                    var y = yVal[i];
                    x = Calibration.Convert(x, CalibrationUnit.Pixel, g.XAxisUnit);
                    y = Calibration.Convert(y, CalibrationUnit.Pixel, g.YAxisUnit);
                    vs[i] = new PointD(x, y);
                }
                wave = vs;
                xArray = xVal;
                yArray = yVal;
                xUnit = g.XAxisUnit;
                yUnit = g.YAxisUnit;
            }

            if (wave.Length == 0)
            {
                return;
            }

            var r = g.DisplayChartBounds;
            // These two early returns treat the first point as the leftmost and the last as the
            // rightmost, so X is expected to increase along the wave.
            var waveP0 = g.ValueToPosition(wave[0]);
            if (waveP0.X >= r.Right)
            {
                return;
            }
            var waveP1 = g.ValueToPosition(wave.Last());
            if (waveP1.X <= r.Left)
            {
                return;
            }

            // Finds the first point at or right of the chart's left edge and steps back one, so
            // the segment entering the chart is included. Example: screen X values 10, 20, 30 with
            // Left = 25 give start = 1.
            var start = 0;
            for (int i = 0; i < wave.Length; i++)
            {
                var p = g.ValueToPosition(wave[i]);
                if (p.X == r.Left)
                {
                    start = i;
                    break;
                }
                else if (p.X > r.Left)
                {
                    start = Math.Max(i - 1, 0);
                    break;
                }
            }
            // Scans from the right for the last point at or left of the right edge and steps
            // forward one. Example: X values 10, 20, 30 with Right = 25 give end = 2; if nothing
            // matches, end defaults to start + 1.
            var end = Math.Min(start + 1, wave.Length - 1);
            for (int i = wave.Length - 1; i > start; i--)
            {
                var p = g.ValueToPosition(wave[i]);
                if (p.X == r.Right)
                {
                    end = i;
                    break;
                }
                else if (p.X < r.Right)
                {
                    end = Math.Min(i + 1, wave.Length - 1);
                    break;
                }
            }

            // start equals end only when start is the last index, which leaves no segment to draw.
            if (start == end)
            {
                return;
            }

            var ps = new Point[end - start + 1];
            for (int i = start; i <= end; i++)
            {
                var p = g.ValueToPosition(wave[i]);
                ps[i - start] = p;
            }

            var curpen = g.Graphics.Pen;
            g.Graphics.ClearClipRegions();
            try
            {
                g.Graphics.ClipRectangle(r);
                using (var pen = new ChartPen(Color))
                {
                    pen.Width = LineWidth;
                    g.Graphics.Pen = pen;

                    g.Graphics.Polyline(ps);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                g.Graphics.Pen = curpen;
                g.Graphics.UnClip();
            }

            // DrawingPoints is set only after the polyline was drawn without an exception.
            DrawingPoints = ps;

            // The end marks go on the first and last drawn points, which may lie just outside the
            // chart because one neighbour is included on each side.
            if (IsDrawEditingMark)
            {
                var p1 = ps[0];
                var p2 = ps[ps.Length - 1];

                DrawEditingMark(g, p1);
                DrawEditingMark(g, p2);
            }
        }

        public override object Clone()
        {
            // Clone creates the runtime type through Activator, so every derived drawer needs a
            // public constructor taking just the editing mark drawer.
            var clone = (SimpleProfileCurveDrawerBase<T>)Activator.CreateInstance(GetType(), EditingMarkDrawer);
            CopyTo(clone);
            return clone;
        }
    }
    /// <summary>
    /// Fills a polygon figure with its color after converting its vertices to screen positions.
    /// </summary>
    internal abstract class SimpleProfilePolygonDrawerBase<T> : SimpleProfileFigureDrawerBase<T>
        where T : ISimpleProfilePolygon
    {
        public SimpleProfilePolygonDrawerBase(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer) { }

        public override void Draw(ProfileChartGraphics g)
        {
            // At least two figure points are required, and after duplicates are removed at least
            // three distinct screen points must remain.
            if (Figure == null || Figure.Count <= 1 || !Enabled)
            {
                return;
            }
            var ps = new List<Point>(Figure.Count);
            for (int i = 0; i < Figure.Count; i++)
            {
                var px = Figure.XValues[i];
                var py = Figure.YValues[i];
                px = Calibration.Convert(px, CalibrationUnit.Pixel, g.XAxisUnit);
                py = Calibration.Convert(py, CalibrationUnit.Pixel, g.YAxisUnit);
                var p = g.ValueToPosition(new PointD(px, py));
                // Only consecutive points that round to the same screen position are dropped; a
                // repeat further along the outline is kept.
                if (ps.Count < 1 || !(ps.Last() == p))
                {
                    ps.Add(p);
                }
            }
            if (ps.Count < 3)
            {
                return;
            }

            g.Graphics.ClearClipRegions();
            var curbrush = g.Graphics.Brush;
            var curpen = g.Graphics.Pen;
            try
            {
                g.Graphics.ClipRectangle(g.DisplayChartBounds);
                // The brush and the pen use the same color, so the outline matches the fill.
                using (var brush = g.CreateBrush(Color))
                using (var pen = new ChartPen(Color))
                {
                    g.Graphics.Pen = pen;
                    g.Graphics.Brush = brush;
                    g.Graphics.Polygon(ps.ToArray());
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                g.Graphics.UnClip();
                g.Graphics.Brush = curbrush;
                g.Graphics.Pen = curpen;
            }
        }
        public override object Clone()
        {
            var clone = (SimpleProfilePolygonDrawerBase<T>)Activator.CreateInstance(GetType(), EditingMarkDrawer);
            CopyTo(clone);
            return clone;
        }
    }
    /// <summary>
    /// Shades a full-height vertical band of the chart between the figure's StartXNear and EndXNear
    /// positions.
    /// </summary>
    internal class SimpleProfileHorizontalSectionDrawer : SimpleProfileFigureDrawerBase<SimpleProfileHorizontalSection>
    {
        public SimpleProfileHorizontalSectionDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        {
            // The default color is red at alpha 50, so curves behind the band remain visible.
            Color = Color.FromArgb(50, Color.Red);
        }

        public Rectangle DrawingBounds { get; private set; } = Rectangle.Empty;

        public override void Draw(ProfileChartGraphics g)
        {
            DrawingBounds = Rectangle.Empty;

            if (Figure == null || !Enabled)
            { return; }

            var x1 = Figure.StartXNear;
            x1 = Calibration.Convert(x1, CalibrationUnit.Pixel, g.XAxisUnit);
            var x2 = Figure.EndXNear;
            x2 = Calibration.Convert(x2, CalibrationUnit.Pixel, g.XAxisUnit);
            var p1 = g.CalcXPosValue(x1);
            var p2 = g.CalcXPosValue(x2);
            var y1 = g.DisplayChartBounds.Top;
            var y2 = g.DisplayChartBounds.Bottom;

            var r = g.DisplayChartBounds;
            // The band spans the chart's full height; only its left and right edges come from the
            // figure.
            var rect = new Rectangle(p1, y1, p2 - p1, y2 - y1);
            if (!r.IntersectsWith(rect))
            {
                return;
            }

            using (Brush brush = new SolidBrush(Color))
            {
                g.Graphics.FillRectangle(brush, p1, y1, p2 - p1, y2 - y1);
            }
            // DrawingBounds is the whole band rectangle, not the part that overlaps the chart.
            DrawingBounds = rect;
        }

        public override object Clone()
        {
            var clone = new SimpleProfileHorizontalSectionDrawer(EditingMarkDrawer);
            CopyTo(clone);
            return clone;
        }
    }
}
