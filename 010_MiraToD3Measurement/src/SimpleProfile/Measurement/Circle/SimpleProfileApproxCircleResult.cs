/*
 * Presents an approximated circle as a circle measurement result on a profile line. The horizontal
 * section and its two lines form the base result's first figure array. The second array is empty,
 * unlike in the three-point result. CopyMeasure clones the circle and builds a new radius segment
 * and result on the given profile line.
 */
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Circle
{
    public class SimpleProfileApproxCircleResult :SimpleProfileCircleResult
    {
        #region constructor/destructor
        public SimpleProfileApproxCircleResult(SimpleProfileLine profileLine,SimpleProfileCircleApprox circle,SimpleProfileRadiusSegment measurementRadiusSegment)
            :base(profileLine,circle,measurementRadiusSegment, new ISimpleProfileFigure[]
            {
                circle.HorizontalSection.Line1,
                circle.HorizontalSection.Line2,
                circle.HorizontalSection
            }, new ISimpleProfileFigure[0])
        {
            Section = circle.HorizontalSection;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region property
        public SimpleProfileHorizontalSection Section { get; }

        #endregion
        public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
        {
            // The cast throws InvalidCastException unless Clone returns a
            // SimpleProfileCircleApprox.
            var circle = (SimpleProfileCircleApprox)Circle.Clone();
            var radiuSegment = new SimpleProfileRadiusSegment(circle, MeasurementRadiusSegment.MeasurementPoint,MeasurementRadiusSegment.MeasurementDirection);
            return new SimpleProfileApproxCircleResult(profileLine, circle, radiuSegment);
        }
    }
}
