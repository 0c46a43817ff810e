/*
 * Tests of the MiraTo.D2Model geometry: a least-squares circle fit, circles from points, segment
 * and line intersections, perpendiculars, angles, the centre of a four-point figure, linear
 * functions and planes. Each test builds a small figure whose answer can be worked by hand and
 * checks it. The third argument of Assert.Equal is the number of decimal places compared, which
 * allows for rounding in the calculations.
 */
using System;
using System.Collections.Generic;
using MiraTo.D2Model;
using Xunit;

namespace MiraTo.Tests
{
	public class GeometryTests
	{
		[Fact]
		public void LeastSquaresFitFindsEachCircleWithOneReusedCalculator()
		{
			var calc = new ApproximateCircleCalculator();
			double cx = 0, cy = 0, cr = 0;
			// Points on the circle centre (2, 3), radius 5.
			Assert.True(calc.LeastSQMforArc(new double[] { 7, 2, -3, 2, 5 }, new double[] { 3, 8, 3, -2, 7 }, ref cx, ref cy, ref cr));
			Assert.Equal(2, cx, 9);
			Assert.Equal(3, cy, 9);
			Assert.Equal(5, cr, 9);
			// The sums kept on the instance start again from zero: centre (0, 0), radius 1.
			Assert.True(calc.LeastSQMforArc(new double[] { 1, 0, -1, 0 }, new double[] { 0, 1, 0, -1 }, ref cx, ref cy, ref cr));
			Assert.Equal(0, cx, 9);
			Assert.Equal(0, cy, 9);
			Assert.Equal(1, cr, 9);
			// Points sharing one X cannot give a circle.
			Assert.False(calc.LeastSQMforArc(new double[] { 1, 1, 1 }, new double[] { 0, 1, 2 }, ref cx, ref cy, ref cr));
			// The failed fit leaves cr at 0, although the call before it set cr to 1.
			Assert.Equal(0, cr);
		}

		[Fact]
		public void CircleTakesTheCircumcircleOfThreePointsAndFitsMore()
		{
			// The right angle is at (0, 0), so the side from (2, 0) to (0, 2) is a diameter: the
			// centre is its midpoint (1, 1) and the radius is half of √8, which is √2.
			var c3 = new Circle(new[] { new PointD(0, 0), new PointD(2, 0), new PointD(0, 2) });
			Assert.False(c3.IsEmpty);
			Assert.Equal(new PointD(1, 1), c3.Center);
			Assert.Equal(Math.Sqrt(2), c3.Radius, 12);

			// All four points lie on the circle with centre (2, 3) and radius 5, so fitting more
			// than three points should give that circle exactly, up to rounding.
			var c4 = new Circle(new[] { new PointD(7, 3), new PointD(2, 8), new PointD(-3, 3), new PointD(2, -2) });
			Assert.Equal(2, c4.Center.X, 9);
			Assert.Equal(5, c4.Radius, 9);
		}

		[Fact]
		public void CircleStaysEmptyForCollinearOrTooFewPointsAndEmptyCirclesAreEqual()
		{
			var collinear = new Circle(new[] { new PointD(0, 0), new PointD(1, 1), new PointD(2, 2) });
			var tooFew = new Circle(new double[] { 0, 1 }, new double[] { 0, 1 });
			Assert.True(collinear.IsEmpty);
			Assert.True(tooFew.IsEmpty);
			// A circle with zero radius counts as empty, even when it has a centre.
			Assert.True(new Circle { Center = new PointD(5, 5), Radius = 0 }.IsEmpty);
			// A circle with a NaN radius equals Circle.Empty, whatever its centre.
			Assert.True(Circle.Equals(Circle.Empty, new Circle { Center = new PointD(9, 9), Radius = double.NaN }));
			Assert.False(Circle.Equals(Circle.Empty, c(1, 1, 1)));
			Assert.False(Circle.Equals(c(1, 1, 1), c(1, 1, 2)));
		}

		static Circle c(double x, double y, double r)
		{
			return new Circle { Center = new PointD(x, y), Radius = r };
		}

		[Fact]
		public void SegmentIntersectionIsFoundOnlyWithinBothSegments()
		{
			Assert.Equal(new PointD(1, 1), Geometrical.CalculateIntersection(new SegmentD(0, 0, 2, 2), new SegmentD(0, 2, 2, 0)));
			// The lines cross at (3, 3), beyond the end of the first segment.
			Assert.True(Geometrical.CalculateIntersection(new SegmentD(0, 0, 2, 2), new SegmentD(0, 6, 6, 0)).IsNaN);
			// The Segment overload is checked here too: parallel horizontal segments give a NaN
			// point.
			Assert.True(Geometrical.CalculateIntersection(new Segment(0, 0, 2, 0), new Segment(0, 1, 2, 1)).IsNaN);
		}

		[Fact]
		public void PerpendicularFootAnglesAndGravity()
		{
			var seg = new SegmentD(0, 0, 2, 2);
			// The foot of the perpendicular from (0, 2) to y = x is (1, 1).
			var perp = Geometrical.CalculatePerpendicular(seg, new PointD(0, 2));
			var foot = Geometrical.CalculateIntersection(new Line(seg.Point1, seg.Point2), perp);
			Assert.Equal(1, foot.X, 12);
			Assert.Equal(1, foot.Y, 12);
			// The perpendicular to the vertical line x = 3 is horizontal through (0, 4), so it
			// gives y = 4 at any x, here 100.
			var vertical = Geometrical.CalculatePerpendicular(new SegmentD(3, 0, 3, 5), new PointD(0, 4));
			Assert.Equal(4, vertical.GetY(100), 12);

			// Third quadrant: Atan alone would give π/4.
			Assert.Equal(5 * Math.PI / 4, Geometrical.CalculateAngle(new PointD(0, 0), new PointD(-1, -1)), 12);
			// Straight up and down agree with the lines just beside them.
			Assert.Equal(Math.PI / 2, Geometrical.CalculateAngle(new PointD(0, 0), new PointD(0, 3)), 12);
			Assert.Equal(-Math.PI / 2, Geometrical.CalculateAngle(new PointD(0, 0), new PointD(0, -3)), 12);
			// The angle at (0, 0) between (-1, 0) and (1, 0) is a straight angle.
			Assert.Equal(Math.PI, Geometrical.CalculateAngle(new PointD(-1, 0), new PointD(0, 0), new PointD(1, 0)), 12);

			// The corners span 0..4 in X and 0..2 in Y, so the centre is (2, 1).
			var g = Geometrical.CalculateSquareGravity(new PointD(0, 0), new PointD(0, 2), new PointD(4, 2), new PointD(4, 0));
			Assert.Equal(new PointD(2, 1), g);
		}

		[Fact]
		public void IntersectionCalculatorHandlesVerticalSegmentsAndReportsCrossingsOffTheSegments()
		{
			bool on;
			PointD? p = IntersectionCalculator.GetIntersection(new SegmentD(1, 0, 1, 4), new SegmentD(0, 0, 4, 4), out on);
			Assert.Equal(new PointD(1, 1), p.Value);
			Assert.True(on);

			// The lines y = x and y = 3 - x cross at x = 1.5. That is beyond both segments, so a
			// point is returned but on is false.
			p = IntersectionCalculator.GetIntersection(new SegmentD(0, 0, 1, 1), new SegmentD(3, 0, 4, -1), out on);
			Assert.Equal(1.5, p.Value.X, 12);
			Assert.False(on);

			// A segment of zero length gives null, as do the parallel segments below.
			Assert.Null(IntersectionCalculator.GetIntersection(new SegmentD(1, 1, 1, 1), new SegmentD(0, 0, 4, 4), out on));
			Assert.Null(IntersectionCalculator.GetIntersection(new SegmentD(0, 0, 4, 0), new SegmentD(0, 1, 4, 1), out on));
		}

		[Fact]
		public void LinearFunctionsIntersectAndMeetCircles()
		{
			// From (0, 1) to (2, 5), y rises 4 over 2, so the slope is 2 and the intercept is 1.
			var f = new MiraTo.D2Model.LinearFunction(new PointD(0, 1), new PointD(2, 5));
			Assert.Equal(2, f.Slope);
			Assert.Equal(1, f.Intercept);
			// Solving 2x + 1 = x gives x = -1.
			Assert.Equal(new PointD(-1, -1), f.GetIntersectionD(new MiraTo.D2Model.LinearFunction(1, 0)));
			// A line with the same slope is parallel and throws, and two points sharing one X also
			// throw.
			Assert.Throws<ArgumentException>(() => f.GetIntersectionD(new MiraTo.D2Model.LinearFunction(2, 7)));
			Assert.Throws<ArgumentException>(() => new MiraTo.D2Model.LinearFunction(new PointD(1, 0), new PointD(1, 5)));
			// The distance from (0, 2) to y = x is |0 - 2| / √2, which is √2.
			Assert.Equal(Math.Sqrt(2), new MiraTo.D2Model.LinearFunction(1, 0).GetDistance(new PointD(0, 2)), 12);

			// y = 0 meets the circle centre (0, 0), radius 2 at x = 2 then x = -2.
			PointD[] pts = new LinearFunctionD(0, 0).GetIntersection(new PointD(0, 0), 2);
			Assert.Equal(2, pts[0].X, 12);
			Assert.Equal(-2, pts[1].X, 12);
			Assert.Null(new LinearFunctionD(0, 5).GetIntersection(new PointD(0, 0), 2));
		}

		[Fact]
		public void PlaneFromPointsIntersectsSegmentsAndProjectsPoints()
		{
			// Three valid points (the NaN one is dropped) give the plane z = 2.
			var plane = new Plane(new List<Vector3D>
			{
				new Vector3D(0, 0, 2), new Vector3D(5, 5, double.NaN), new Vector3D(1, 0, 2), new Vector3D(0, 1, 2),
			});
			// The segment runs up through z = 2 at X 3, Y 4.
			Vector3D hit = plane.IntersectLine(new Vector3D(3, 4, 0), new Vector3D(3, 4, 8));
			Assert.Equal(2, hit.Z, 12);
			Assert.Equal(3, hit.X, 12);
			// This segment runs from z = 3 to z = 8 and never reaches the plane, so the result is
			// null.
			Assert.Null(plane.IntersectLine(new Vector3D(0, 0, 3), new Vector3D(0, 0, 8)));
			Assert.Equal(2, plane.GetNearPosOnPlane(new Vector3D(7, 7, 9)).Z, 12);

			// More points go through the least-squares fit: z = x + 1.
			var fitted = new Plane(new List<Vector3D>
			{
				new Vector3D(0, 0, 1), new Vector3D(1, 0, 2), new Vector3D(0, 1, 1), new Vector3D(1, 1, 2),
			});
			// On z = x + 1, x = 2 gives z = 3.
			Assert.Equal(3, fitted.IntersectLine(new Vector3D(2, 0, -10), new Vector3D(2, 0, 10)).Z, 9);
			// Two points cannot fix a plane. Assert.Throws needs exactly the type Exception.
			Assert.Throws<Exception>(() => new Plane(new List<Vector3D> { new Vector3D(0, 0, 1), new Vector3D(1, 0, 1) }));
		}
	}
}
