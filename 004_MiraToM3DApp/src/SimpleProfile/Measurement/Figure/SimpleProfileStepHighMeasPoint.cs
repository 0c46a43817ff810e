/*
 * Defines a height-snapping point used only for height measurement; Clone creates this exact type,
 * keeping the horizontal-cursor interface, and fills it with CopyValue.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 高さ計測専用点
    /// </summary>
    public class SimpleProfileStepHighMeasPoint : SimpleProfileHeightSnappingPoint, ISimpleProfileStepHighMeasHorizontalCursorFigure
    {
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileStepHighMeasPoint();
            clone.CopyValue(this);
            return clone;
        }
    }
}
