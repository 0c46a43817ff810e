/*
 * Draws line-intersection measurement results onto a 2D Graphics surface. Draw reads the filtered
 * results once and draws every unselected result with the normal settings and clipping on. It then
 * redraws the selected result last, using the selected settings and Unclip set to true. DrawResult
 * reuses one segment drawer for both lines of a result and one mark drawer for the measurement
 * position, so Draw must set colors and widths before each pass.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement.PointHeightEx;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    internal class D2LineIntersectionResultDrawer : LineIntersectionResultDrawer, ID2Model
    {
        /// <summary>
        /// One segment drawer serves both elements of every result; its Segment, Color and Width
        /// are reassigned before each draw.
        /// </summary>
        D2SegmentD lineDrawer;
        D2PointHeightExMeasurementPosDrawer intersectionDrawer;

        public D2LineIntersectionResultDrawer(ResultCollection results) : base(results)
        {
            lineDrawer = new D2SegmentD();
            intersectionDrawer = new D2PointHeightExMeasurementPosDrawer();

            lineDrawer.Enabled = true;
            intersectionDrawer.Enabled = true;
        }

        #region ID2Model メンバ

        public void Draw(Graphics g, Rectangle clipRect)
        {
            LineIntersectionResult[] results = Results;
            // Results builds a new array on every read, so it is read once here and the empty
            // check and the loop share the same snapshot.
            if (!Enabled || results.Length == 0)
            {
                return;
            }

            lineDrawer.Color = LineDrawingSetting.Color;
            lineDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(LineDrawingSetting.Width);
            intersectionDrawer.SetDrawing(IntersectionDrawingSetting);
            intersectionDrawer.Unclip = false;
            foreach (LineIntersectionResult result in results)
            {
                // The casts force a reference comparison, so only the exact selected instance is
                // skipped here; it is drawn after the loop.
                if ((object)result != (object)SelectedResult)
                {
                    DrawResult(g, result, clipRect);
                }
            }

            // 常に選択中の結果を手前に表示
            if (SelectedResult is LineIntersectionResult)
            {
                lineDrawer.Color = SelectedLineDrawingSetting.Color;
                lineDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(SelectedLineDrawingSetting.Width);
                intersectionDrawer.SetDrawing(SelectedIntersectionDrawingSetting);
                intersectionDrawer.Unclip = true;
                DrawResult(g, (LineIntersectionResult)SelectedResult, clipRect);
            }
        }

        /// <summary>
        /// Draws Element1 and Element2 as segments when FigureVisible is on, then the intersection
        /// mark when HeightMeasurementPosVisible is on, using whatever settings Draw last applied.
        /// </summary>
        private void DrawResult(Graphics g, LineIntersectionResult intersection, Rectangle clipRect)
        {
            if (FigureVisible)
            {
                lineDrawer.Segment = intersection.Element1;
                lineDrawer.Draw(g, clipRect);
                lineDrawer.Segment = intersection.Element2;
                lineDrawer.Draw(g, clipRect);
            }
            if (HeightMeasurementPosVisible)
            {
                intersectionDrawer.Result = intersection;
                intersectionDrawer.Draw(g, clipRect);
            }
        }
        #endregion
    }
}
