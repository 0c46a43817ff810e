/*
 * Presents a circle fitted through three profile points as a circle measurement result on a
 * profile line. The constructor passes the circle's three points to the base result in both of its
 * figure arrays and keeps them as properties. CopyMeasure builds an equivalent result for another
 * profile line from a clone of the circle.
 */
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Circle
{
    public class SimpleProfile3PointCircleResult : SimpleProfileCircleResult
    {

        #region constructor/destructor
        public SimpleProfile3PointCircleResult(SimpleProfileLine profileLine, SimpleProfileCircle3Points circle, SimpleProfileRadiusSegment measurementRadiusSegment)
            : base(profileLine, circle, measurementRadiusSegment,new ISimpleProfileFigure[]
            {
                circle.Point1,circle.Point2,circle.Point3
            },new ISimpleProfileFigure[]
            {
                circle.Point1,circle.Point2,circle.Point3
            })
        {
            Point1 = circle.Point1;
            Point2 = circle.Point2;
            Point3 = circle.Point3;
        }
        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region property
        public ISimpleProfilePoint Point1 { get; }
        public ISimpleProfilePoint Point2 { get; }
        public ISimpleProfilePoint Point3 { get; }

        #endregion

        public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
        {
            // The cast throws InvalidCastException if Clone returns anything other than a
            // SimpleProfileCircle3Points.
            var circle = (SimpleProfileCircle3Points)Circle.Clone();
            // The new segment is built on the clone, reusing the original measurement point and
            // direction.
            var radiuSegment = new SimpleProfileRadiusSegment(circle,MeasurementRadiusSegment.MeasurementPoint,MeasurementRadiusSegment.MeasurementDirection);
            return new SimpleProfile3PointCircleResult(profileLine, circle, radiuSegment);
        }
    }
}
