/*
 * Defines a snapping vertical line reserved for height measurement; Clone returns a new instance
 * of this type whose values are set by CopyValue(this).
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 高さ計測専用垂直線
    /// </summary>
    class SimpleProfileStepHighMeasVerticalLine : SimpleProfileSnappingVerticalLine, ISimpleProfileStepHighMeasFigure
    {
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileStepHighMeasVerticalLine();
            clone.CopyValue(this);
            return clone;
        }
    }
}
