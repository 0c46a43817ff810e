/*
 * Defines a horizontal segment figure for the step height base that carries two base-figure
 * interfaces; Clone builds a new instance of this type and fills it through CopyValue.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    class SimpleProfileStepHighBaseHorizontalSegment : SimpleProfileHorizontalSegment, ISimpleProfileStepHighBaseFigure, ISimpleProfileStepHighBaseHorizontalCursorFigure
    {
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileStepHighBaseHorizontalSegment();
            clone.CopyValue(this);
            return clone;
        }
    }
}
