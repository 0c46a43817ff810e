/*
 * Defines a snapping vertical line for the step height base; Clone makes a new instance of this
 * type whose values CopyValue takes from this one.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    class SimpleProfileStepHighBaseVerticalLine : SimpleProfileSnappingVerticalLine, ISimpleProfileStepHighBaseFigure
    {
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileStepHighBaseVerticalLine();
            clone.CopyValue(this);
            return clone;
        }
    }
}
