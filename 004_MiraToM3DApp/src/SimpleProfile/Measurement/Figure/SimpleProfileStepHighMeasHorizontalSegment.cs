/*
 * Defines a horizontal segment reserved for height measurement; Clone creates this exact type so
 * the copy keeps both interfaces, then fills it with CopyValue.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 高さ計測専用水平セグメント線
    /// </summary>
    class SimpleProfileStepHighMeasHorizontalSegment : SimpleProfileHorizontalSegment, ISimpleProfileStepHighMeasFigure, ISimpleProfileStepHighMeasHorizontalCursorFigure
    {
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileStepHighMeasHorizontalSegment();
            clone.CopyValue(this);
            return clone;
        }
    }
}
