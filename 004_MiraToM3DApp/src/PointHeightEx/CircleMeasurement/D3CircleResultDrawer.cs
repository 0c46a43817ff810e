/*
 * Renders stored circle results in the 3D view through one shared D3Circle whose colour and width
 * are reset for each pass. While enabled and with figures visible, Render draws the selected
 * result first with the selected settings, then each other result with the normal settings. Only
 * circles are drawn, not element points or centres. Dispose releases the shared circle.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D2Model;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI;


namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    class D3CircleResultDrawer : CircleResultDrawer, ID3Model, IDisposable
    {
        D3Circle circleDrawer;


        public D3CircleResultDrawer(IRenderer renderer, D3ViewerData data, ResultCollection results)
            : base(results)
        {
            circleDrawer = new D3Circle(renderer, data);
            circleDrawer.Enabled = true;
        }


        #region IDisposable メンバー

        public void Dispose()
        {
            if (circleDrawer != null) { circleDrawer.Dispose(); circleDrawer = null; }
        }

        #endregion
        #region ID3Model メンバー


        public void Render()
        {
            if (!Enabled) return;

            if (!FigureVisible) return;

            if (SelectedResult is CircleResult)
            {
                circleDrawer.Color = SelectedCircleDrawingSetting.Color;
                circleDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(SelectedCircleDrawingSetting.Width);
                circleDrawer.Circle = ((CircleResult)SelectedResult).Circle;
                circleDrawer.Render();
            }

            circleDrawer.Color = CircleDrawingSetting.Color;
            circleDrawer.Width = M3DApplicationScale.GetLineDrawingWidthF(CircleDrawingSetting.Width);
            foreach (CircleResult r in Results)
            {
                // The selected result is skipped here because it was already drawn above with its
                // own settings.
                if (r != SelectedResult)
                {
                    circleDrawer.Circle = r.Circle;
                    circleDrawer.Render();
                }
            }
        }

        #endregion

    }
}
