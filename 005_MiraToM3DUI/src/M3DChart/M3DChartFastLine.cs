/*
 * Replaces the FastLine drawing so that each segment between consecutive points is clipped to the
 * visible axis ranges before it is drawn. Segments entirely outside the view are skipped. An
 * optional point marker is drawn at a segment's start point when that point is still inside the
 * view. The chart's Graphics3D pen is swapped for LinePen during drawing and restored in a finally
 * block, even if drawing throws.
 */
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DUI.M3DChart
{
    public sealed class M3DChartFastLine : FastLine
    {
        /// <summary>
        /// Marker drawer; null disables markers.
        /// </summary>
        private IM3DChartLinePoint point;

        public IM3DChartLinePoint LinePoint
        {
            get { return point; }
            set { point = value; }
        }

        public override void Draw()
        {
            ChartPen defaultPen = Chart.Graphics3D.Pen;
            try
            {
                Chart.Graphics3D.Pen = LinePen;
                // チャート座標系の描画範囲を取得します。
                var top = Chart.Axes.Left.Minimum;
                var bottom = Chart.Axes.Left.Maximum;
                var left = Chart.Axes.Bottom.Minimum;
                var right = Chart.Axes.Bottom.Maximum;
                // View rectangle in data units: x spans the bottom axis from its minimum to its
                // maximum, and y spans the left axis the same way.
                var chartViewBounds = new RectangleD(left, top, right - left, bottom - top);
                // Walks consecutive pairs, so a series with fewer than two points draws nothing.
                // Markers are only tried for each pair's first point, so the last point never gets
                // one.
                for (int i = 0; i < Count - 1; i++)
                {
                    var x1 = XValues[i];
                    var y1 = YValues[i];
                    var x2 = XValues[i + 1];
                    var y2 = YValues[i + 1];
                    var ints = LineRoiD.GetIntersection(new LineRoiD(x1, y1, x2, y2), chartViewBounds);
                    // An empty result means the segment lies wholly outside the view. A non-empty
                    // result is read as the two clipped endpoints.
                    if (ints.Length == 0) continue;
                    var p1 = CalcXPosValue(ints[0].X);
                    var p2 = CalcYPosValue(ints[0].Y);
                    var p3 = CalcXPosValue(ints[1].X);
                    var p4 = CalcYPosValue(ints[1].Y);
                    Chart.Graphics3D.Line(p1, p2, p3, p4);
                    if (point != null)
                    {
                        // Exact equality means the start point was not clipped away, so the marker
                        // lands on the real data point rather than on a view edge.
                        if (ints[0].X == x1 && ints[0].Y == y1)
                        {
                            point.Draw(Chart.Graphics3D, LinePen.Color, p1, p2);
                        }
                        else if (ints[1].X == x1 && ints[1].Y == y1)
                        {
                            point.Draw(Chart.Graphics3D, LinePen.Color, p3, p4);
                        }
                    }
                }
            }
            finally
            {
                Chart.Graphics3D.Pen = defaultPen;
            }
        }
    }
}
