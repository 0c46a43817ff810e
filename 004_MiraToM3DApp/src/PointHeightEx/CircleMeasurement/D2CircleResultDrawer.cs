/*
 * Draws stored circle results onto the 2D view, reusing one cross drawer, one circle drawer and
 * one centre drawer for all of them. Draw configures the drawers from the normal settings and
 * draws every unselected result. It then switches to the selected settings and draws the selected
 * result last, so that result lies on top. DrawResult draws the element crosses and the circle
 * only while figures are visible, and the centre marker only while the measurement position is
 * visible.
 */
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;
using System.Drawing;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    class D2CircleResultDrawer : CircleResultDrawer,  ID2Model
    {
        private D2CrossD elementDrawer;
        private D2Circle circleDrawer;
        private D2PointHeightExMeasurementPosDrawer centerDrawer;


        public D2CircleResultDrawer( ResultCollection results)
            : base( results)
        {
            elementDrawer = new D2CrossD();
            circleDrawer = new D2Circle();
            centerDrawer = new D2PointHeightExMeasurementPosDrawer();

            elementDrawer.Enabled = true;
            circleDrawer.Enabled = true;
            centerDrawer.Enabled = true;
        }



        #region ID2Model メンバ

        /// <summary>
        /// Results is read once into a local; nothing is drawn while disabled or when there are no
        /// results.
        /// </summary>
        public void Draw(Graphics g, Rectangle clipRect)
        {
            CircleResult[] results = Results;
            if (!Enabled || results.Length == 0) return;


            this.circleDrawer.Color = CircleDrawingSetting.Color;
            this.circleDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(CircleDrawingSetting.Width);
            this.elementDrawer.Color = ElementDrawingSetting.Color;
            this.elementDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(ElementDrawingSetting.LineWidth);
            elementDrawer.Size = M3DApplicationScale.GetFigureDrawingSize(new Size(ElementDrawingSetting.Size, ElementDrawingSetting.Size));
            this.centerDrawer.SetDrawing(CenterDrawingSetting);
            // Unclip is false for this pass and true for the selected result, so the two passes
            // differ in that flag as well as in colours and sizes.
            this.centerDrawer.Unclip = false;

            foreach (CircleResult r in results)
                if (r != SelectedResult) DrawResult(g, r, clipRect);


            // The type check also guarantees the cast below; with no selection, or a selection of
            // another result type, only the first pass runs.
            if (SelectedResult is CircleResult)
            {
                this.circleDrawer.Color = SelectedCircleDrawingSetting.Color;
                this.circleDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(SelectedCircleDrawingSetting.Width);
                this.elementDrawer.Color = SelectedElementDrawingSetting.Color;
                this.elementDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(SelectedElementDrawingSetting.LineWidth);
                elementDrawer.Size = M3DApplicationScale.GetFigureDrawingSize(new Size(SelectedElementDrawingSetting.Size, SelectedElementDrawingSetting.Size));
                this.centerDrawer.SetDrawing(SelectedCenterDrawingSetting);
                this.centerDrawer.Unclip = true;

                DrawResult(g, (CircleResult)SelectedResult, clipRect);
            }
        }

        private void DrawResult(Graphics g, CircleResult circle, Rectangle clipRect)
        {
            // 図形表示
            if (FigureVisible)
            {
                // Each element point gets its own cross because the shared drawer is moved before
                // every Draw call.
                foreach( PointD p in circle.Elements)
                {
                    elementDrawer.Point = p; 
                    elementDrawer.Draw( g, clipRect);
                }

                circleDrawer.Circle = circle.Circle;
                circleDrawer.Draw(g, clipRect);
            }
            // 中心位置
            if (HeightMeasurementPosVisible)
            {
                centerDrawer.Result = circle;
                centerDrawer.Draw(g, clipRect);
            }
        }

        #endregion

    }
}
