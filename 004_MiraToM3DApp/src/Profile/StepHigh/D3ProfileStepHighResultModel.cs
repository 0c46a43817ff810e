/*
 * Shows a step-height result in the 3D viewer by adding D3Line objects to the profile line handled
 * by the base class: a first base line, an optional second base line and a measure line, all built
 * from the same renderer and viewer data. The second base is null when its ROI is empty, and every
 * member guards for that. Style setters forward to the owned lines, Render draws them before the
 * base content, and Dispose releases and nulls them after disposing the base.
 */
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.D3;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Profile.StepHigh
{
    class D3ProfileStepHighResultModel : D3ProfileBasedResultModel
    {
        D3Line d3BaseLine1;
        D3Line d3BaseLine2;
        D3Line d3MeasureLine;

        /// <summary>
        /// The second base line is created only for a non-empty ROI, and later uses such as
        /// LineWidth, BaseColor, Render and Dispose check it for null.
        /// </summary>
        public D3ProfileStepHighResultModel(D3ViewerData data, IRenderer renderer, LineRoi line, LineRoi base1, LineRoi base2, LineRoi meaure) : base(data, renderer, line)
        {
            // append
            d3BaseLine1 = new D3Line(renderer, data);
            d3BaseLine1.Roi = base1;

            if (!base2.IsEmpty)
            {
                // append
                d3BaseLine2 = new D3Line(renderer, data);
                d3BaseLine2.Roi = base2;
            }
            else
            {
                d3BaseLine2 = null;
            }
            {
                // append
                d3MeasureLine = new D3Line(renderer, data);
                d3MeasureLine.Roi = meaure;
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Each line is nulled after release, so a repeated Dispose skips lines that were
            // already released.
            d3BaseLine1?.Dispose();
            d3BaseLine1 = null;

            d3BaseLine2?.Dispose();
            d3BaseLine2 = null;

            d3MeasureLine?.Dispose();
            d3MeasureLine = null;

        }

        /// <summary>
        /// Only a setter is overridden, and one width applies to the profile line and to every
        /// owned line.
        /// </summary>
        public override float LineWidth
        {
            set
            {
                base.LineWidth = value;
                d3BaseLine1.Width = value;
                if (d3BaseLine2 != null) d3BaseLine2.Width = value;
                d3MeasureLine.Width = value;
            }
        }

        public Color BaseColor
        {
            set
            {
                d3BaseLine1.Color = value;
                if (d3BaseLine2 != null) d3BaseLine2.Color = value;
            }
        }

        public Color MeasureColor
        {
            set
            {
                d3MeasureLine.Color = value;
            }
        }

        /// <summary>
        /// A disabled model renders nothing; otherwise the measure line renders first, then the
        /// second and first base lines, and the base content last.
        /// </summary>
        public override void Render()
        {
            if (!Enabled) return;

            d3MeasureLine.Render();
            d3BaseLine2?.Render();
            d3BaseLine1.Render();

            base.Render();
        }
    }
}
