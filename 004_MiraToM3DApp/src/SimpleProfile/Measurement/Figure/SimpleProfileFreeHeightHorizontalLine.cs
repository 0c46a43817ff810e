/*
 * Defines the horizontal line used as an endpoint in free height measurement; Clone returns a copy
 * of this same subclass.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure
{
    /// <summary>
    /// 任意高さ計測の端点
    /// </summary>
    class SimpleProfileFreeHeightHorizontalLine : SimpleProfileHorizontalLine
    {
        /// <summary>
        /// Clone creates a new instance of this exact type and has CopyValue take its values from
        /// this one.
        /// </summary>
        public override ISimpleProfileFigure Clone()
        {
            var clone = new SimpleProfileFreeHeightHorizontalLine();
            clone.CopyValue(this);
            return clone;
        }
    }
}
