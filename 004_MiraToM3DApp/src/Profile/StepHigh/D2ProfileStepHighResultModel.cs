/*
 * Draws a step-height result in 2D by adding one or two base lines and a measure line, each a
 * D2Line wrapping a LineRoi, on top of the profile line that the base class draws. The second base
 * line exists only when its ROI is not empty, so each member that touches it checks for null.
 * Width and color setters forward to the owned lines, and Draw copies the unclip setting to each
 * line and passes them the shared clip rectangle.
 */
using System.Windows.Forms;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.D2Model.Drawing;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Profile.StepHigh
{
    class D2ProfileStepHighResultModel : D2ProfileBasedResultModel
    {
        D2Line d2BaseLine1;
        D2Line d2BaseLine2;
        D2Line d2MeasureLine;

        /// <summary>
        /// An empty base2 ROI, not null, is how a missing second base is signalled, because the
        /// code reads base2.IsEmpty before deciding to wrap it.
        /// </summary>
        public D2ProfileStepHighResultModel(LineRoi line, LineRoi base1, LineRoi base2, LineRoi meaure) : base(line)
        {
            {
                // append
                d2BaseLine1 = new D2Line();
                d2BaseLine1.Roi = base1;
            }

            if (!base2.IsEmpty)
            {
                // append
                d2BaseLine2 = new D2Line();
                d2BaseLine2.Roi = base2;
            }
            else
            {
                d2BaseLine2 = null;
            }
            {
                // append
                d2MeasureLine = new D2Line();
                d2MeasureLine.Roi = meaure;
            }
        }

        /// <summary>
        /// Only a setter is overridden, and one width goes to the profile line through the base and
        /// to every owned line, skipping a missing second base.
        /// </summary>
        public override float LineWidth
        {
            set
            {
                base.LineWidth = value;
                d2BaseLine1.Width = value;
                if (d2BaseLine2 != null) d2BaseLine2.Width = value;
                d2MeasureLine.Width = value;
            }
        }

        /// <summary>
        /// Both base lines share one color, which is set separately from the measure line's color.
        /// </summary>
        public Color BaseColor
        {
            set
            {
                d2BaseLine1.Color = value;
                if (d2BaseLine2 != null) d2BaseLine2.Color = value;
            }
        }

        public Color MeasureColor
        {
            set
            {
                d2MeasureLine.Color = value;
            }
        }

        public override void Draw(Graphics g, Rectangle clipRect)
        {
            if (!Enabled) return;

            base.Draw(g, clipRect);

            // Unclip is copied onto each line on every draw, so the lines follow the model's
            // current setting rather than a value captured at construction.
            d2BaseLine1.Unclip = Unclip;
            if (d2BaseLine2 != null)
            {
                d2BaseLine2.Unclip = Unclip;
            }
            d2MeasureLine.Unclip = Unclip;

            // The lines are drawn after the base profile line so they appear over it, with the
            // base lines first and the measure line last.
            d2BaseLine1.Draw(g, clipRect);
            d2BaseLine2?.Draw(g, clipRect);
            d2MeasureLine.Draw(g, clipRect);
        }
    }
}
