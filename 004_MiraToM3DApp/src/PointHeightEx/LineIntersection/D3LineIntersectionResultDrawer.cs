/*
 * Renders the two lines of each line-intersection result into a 3D viewer through a single D3Line
 * model. Render returns early when the drawer is disabled or figures are hidden. It draws the
 * selected result first with the selected color and width, then every other result with the normal
 * settings. Endpoints are rounded to integer pixels before each render. No intersection mark is
 * drawn here, only the lines.
 */
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Measurement.PointHeightEx;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    internal class D3LineIntersectionResultDrawer : LineIntersectionResultDrawer, ID3Model, System.IDisposable
    {
        /// <summary>
        /// One model reused for every line; Roi, Color and Width are set before each Render call.
        /// </summary>
        D3Line lineDrawer;  // 直線描画

        public D3LineIntersectionResultDrawer(IRenderer renderer, D3ViewerData data, ResultCollection results)
            : base(results)
        {
            lineDrawer = new D3Line(renderer, data);
            lineDrawer.Enabled = true;
        }

        #region IDisposable メンバ

        /// <summary>
        /// The model is nulled after disposal, so calling Dispose twice is harmless.
        /// </summary>
        public void Dispose()
        {
            if (lineDrawer != null)
            {
                lineDrawer.Dispose();
                lineDrawer = null;
            }
        }

        #endregion

        #region ID3Model メンバ

        public void Render()
        {
            if (!Enabled)
            {
                return;
            }
                    
            // This drawer has only line figures, so with FigureVisible off there is nothing to
            // render.
            if (!FigureVisible)
            {
                return;
            }

            // roi carries the endpoints for each Render call; Start and End are overwritten before
            // every assignment.
            LineRoi roi = LineRoi.Empty;

            // 常に選択中の結果を手前に表示
            if (SelectedResult is LineIntersectionResult)
            {
                lineDrawer.Color = SelectedLineDrawingSetting.Color;
                lineDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(SelectedLineDrawingSetting.Width);
                LineIntersectionResult result = (LineIntersectionResult)SelectedResult;
                roi.Start = Round(result.Element1.Point1);
                roi.End = Round(result.Element1.Point2);
                lineDrawer.Roi = roi;
                lineDrawer.Render();

                roi.Start = Round(result.Element2.Point1);
                roi.End = Round(result.Element2.Point2);
                lineDrawer.Roi = roi;
                lineDrawer.Render();
            }

            // The normal settings are applied after the selected pass, so every unselected line
            // uses them.
            lineDrawer.Color = LineDrawingSetting.Color;
            lineDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(LineDrawingSetting.Width);
            foreach (LineIntersectionResult intersection in Results)
            {
                // Reference comparison skips only the exact selected instance, which was already
                // rendered above.
                if ((object)intersection != (object)SelectedResult)
                {
                    roi.Start = Round(intersection.Element1.Point1);
                    roi.End = Round(intersection.Element1.Point2);
                    lineDrawer.Roi = roi;
                    lineDrawer.Render();

                    roi.Start = Round(intersection.Element2.Point1);
                    roi.End = Round(intersection.Element2.Point2);
                    lineDrawer.Roi = roi;
                    lineDrawer.Render();
                }
            }
        }
        #endregion

        /// <summary>
        /// Same away-from-zero rounding as the operation class: (10.5, -0.5) becomes (11, -1).
        /// </summary>
        private static Point Round(PointD pos)
        {
            return new Point((int)System.Math.Round(pos.X, 0, System.MidpointRounding.AwayFromZero), (int)System.Math.Round(pos.Y, 0, System.MidpointRounding.AwayFromZero));
        }
    }
}
