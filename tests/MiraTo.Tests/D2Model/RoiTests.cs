/*
 * Exercises the 2-D model's region-of-interest types and geometry helpers with xUnit: ellipse
 * outlines, change events and copying, drawings bound to a region, free polygons, integer and
 * floating lines, clipping and intersections, and point regions. Each test builds its objects from
 * small whole-number coordinates and asserts exact results, so the expected values can be traced
 * by hand. The tests share no state and can run in any order.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using Xunit;

namespace MiraTo.Tests
{
	public class RoiTests
	{
		[Fact]
		public void EllipseVertexesRunRoundTheOutlineAndStayInside()
		{
			// A 10 by 6 box puts the outline's top at (5,0), its right at (10,3), its bottom at
			// (5,6) and its left at (0,3), so the right and bottom edges of the box are reached.
			var roi = new EllipseRoi(new Rectangle(0, 0, 10, 6));
			Point[] pts = roi.GetVertexes();
			Assert.Equal(20, pts.Length);
			Assert.Equal(new Point(5, 0), pts[0]);
			Assert.Contains(new Point(10, 3), pts);
			Assert.Contains(new Point(5, 6), pts);
			Assert.Contains(new Point(0, 3), pts);
			Assert.All(pts, p => Assert.True(p.X >= 0 && p.X <= 10 && p.Y >= 0 && p.Y <= 6));
			// Neighbouring outline points are at most one step apart along the long axis.
			for (int i = 1; i < pts.Length; i++)
				Assert.True(Math.Abs(pts[i].X - pts[i - 1].X) <= 1);
			// A box of zero width gives no outline points.
			Assert.Empty(new EllipseRoi(new Rectangle(0, 0, 0, 6)).GetVertexes());
			// A tall ellipse starts at the right extreme instead.
			Assert.Equal(new Point(14, 10), new EllipseRoi(new Rectangle(0, 0, 14, 20)).GetVertexes()[0]);
		}

		[Fact]
		public void EllipseForwardsRectangleChangesAndCopiesOnlyEllipses()
		{
			var roi = new EllipseRoi(new Rectangle(0, 0, 10, 6));
			int changed = 0;
			// The handler also checks that the sender is the region itself.
			roi.Changed += (s, e) => { Assert.Same(roi, s); changed++; };
			roi.OuterRectangle = new Rectangle(1, 1, 4, 4);
			// Setting an equal rectangle a second time raises no Changed, so the count stays at 1.
			roi.OuterRectangle = new Rectangle(1, 1, 4, 4);
			Assert.Equal(1, changed);

			// Copying from another ellipse takes its rectangle and raises Changed once more.
			roi.Copy(new EllipseRoi(new Rectangle(2, 3, 4, 5)));
			Assert.Equal(new Rectangle(2, 3, 4, 5), roi.OuterRectangle);
			Assert.Equal(2, changed);
			// Copying from a region of another type throws.
			Assert.Throws<ArgumentException>(() => roi.Copy(new RectangleRoi(0, 0, 1, 1)));
			Assert.True(EllipseRoi.Empty.IsEmpty);

			// The clone is independent: changing it leaves the original's rectangle as it was.
			var clone = (EllipseRoi)roi.Clone();
			clone.OuterRectangle = new Rectangle(0, 0, 1, 1);
			Assert.Equal(new Rectangle(2, 3, 4, 5), roi.OuterRectangle);
		}

		[Fact]
		public void RoiDrawingFollowsItsRegionAndStopsAfterDispose()
		{
			// The drawing takes the region through IRoiDrawing, raises its own Changed when the
			// region's bounds change, refuses a region of another type with InvalidCastException,
			// and stops following the region once disposed.
			var drawing = new D2Rectangle();
			var rect = new RectangleRoi(1, 2, 4, 6);
			int changed = 0;
			drawing.Changed += (s, e) => changed++;
			((IRoiDrawing)drawing).Roi = rect;
			rect.Bounds = new Rectangle(0, 0, 3, 3);
			Assert.Equal(1, changed);
			Assert.Equal(typeof(RectangleRoi), ((IRoiDrawing)drawing).RoiType);
			Assert.Throws<InvalidCastException>(() => ((IRoiDrawing)drawing).Roi = new FreeRoi());
			drawing.Dispose();
			rect.Bounds = new Rectangle(0, 0, 4, 4);
			Assert.Equal(1, changed);
		}

		[Fact]
		public void FreeRoiBoundsMovesAndCopies()
		{
			var roi = new FreeRoi();
			roi.AddVertexes(new[] { new Point(2, 5), new Point(8, 1), new Point(4, 9) });
			// The outer rectangle spans the extremes of the three vertexes: x from 2 to 8 and y
			// from 1 to 9.
			Assert.Equal(Rectangle.FromLTRB(2, 1, 8, 9), roi.OuterRectangle);
			roi.Offset(1, -1);
			Assert.Equal(new Point(3, 4), roi.Vertexes[0]);
			var copy = new FreeRoi();
			// The copy keeps its three vertexes after the source is cleared.
			copy.Copy(roi);
			Assert.Equal(roi.Vertexes, copy.Vertexes);
			Assert.Throws<ArgumentException>(() => copy.Copy(new RectangleRoi()));
			roi.ClearVertexes();
			Assert.Equal(3, copy.VertexCount);
			Assert.True(roi.IsEmpty);
		}

		[Fact]
		public void LineRoiParallelLineEqualityAndNearness()
		{
			var line = new LineRoi(0, 0, 2, 2);
			// The parallel line is the original shifted so its midpoint lands on the point: the
			// midpoint (1,1) goes to (0,2), a shift of (-1,1). For the vertical line the shift is
			// (5,0).
			Assert.Equal(new LineRoi(-1, 1, 1, 3), line.MakeParallelLine(new Point(0, 2)));
			Assert.Equal(new LineRoi(5, 0, 5, 9), new LineRoi(0, 0, 0, 9).MakeParallelLine(new Point(5, 4)));
			Assert.Throws<InvalidOperationException>(() => LineRoi.Empty.MakeParallelLine(Point.Empty));
			// Equality and hash code ignore the order of the endpoints.
			Assert.Equal(new LineRoi(2, 2, 0, 0), line);
			Assert.Equal(new LineRoi(2, 2, 0, 0).GetHashCode(), line.GetHashCode());
			Assert.Equal(5, new LineRoi(0, 0, 3, 4).Length);

			var diagonal = new LineRoi(0, 0, 10, 5);
			// At x = 6 the line runs through y = 3. (6,4) is 1 away, which is within 2, but (6,6)
			// is 3 away. A zero-length line is not near even its own point.
			Assert.True(diagonal.IsNear(new Point(6, 4), new Size(2, 2)));
			Assert.False(diagonal.IsNear(new Point(6, 6), new Size(2, 2)));
			Assert.False(new LineRoi(3, 3, 3, 3).IsNear(new Point(3, 3), new Size(2, 2)));
		}

		[Fact]
		public void DoubleLinesClipToRectanglesMeetAndMeasureAngles()
		{
			var bounds = new RectangleD(0, 0, 10, 10);
			// A horizontal line crossing the whole box is cut at both sides. A line starting
			// inside keeps its start, and one passing outside gives no points.
			PointD[] clip = LineRoiD.GetIntersection(new LineRoiD(-5, 5, 15, 5), bounds);
			Assert.Equal(new[] { new PointD(0, 5), new PointD(10, 5) }, clip);
			clip = LineRoiD.GetIntersection(new LineRoiD(3, 4, 20, 4), bounds);
			Assert.Equal(new PointD(3, 4), clip[0]);
			Assert.Empty(LineRoiD.GetIntersection(new LineRoiD(-5, -1, 15, -1), bounds));

			Assert.Equal(new PointD(1, 1), LineRoiD.GetIntersection(new LineRoiD(0, 0, 2, 2), new LineRoiD(0, 2, 2, 0)));
			// Parallel lines have no intersection and throw.
			Assert.Throws<ArgumentException>(() => LineRoiD.GetIntersection(new LineRoiD(0, 0, 1, 0), new LineRoiD(0, 1, 1, 1)));
			Assert.Equal(Math.PI, LineRoiD.GetAngle(new LineRoiD(0, 0, 1, 0), new LineRoiD(0, 0, -3, 0)), 12);
			// Lines in opposite directions are π apart. A float line and an integer line at right
			// angles give π/2.
			Assert.Equal(Math.PI / 2, LineRoiF.GetAngle(new LineRoiF(0, 0, 1, 0), new LineRoi(4, 4, 4, 1)), 6);

			var seg = new SegmentD(2, 2, 20, 11);
			// Slope 0.5 from (2,2) meets x = 10 at y = 2 + 8 × 0.5 = 6, while the start stays at
			// (2,2).
			seg.Extend(new Rectangle(0, 0, 10, 10));
			Assert.Equal(new PointD(2, 2), seg.Point1);
			Assert.Equal(new PointD(10, 6), seg.Point2);
			Assert.False(new SegmentD(20, 20, 30, 30).IntersectsWith(bounds));
			// A zero-length segment inside the bounds does not count as intersecting.
			Assert.False(new SegmentD(3, 3, 3, 3).IntersectsWith(bounds));
		}

		[Fact]
		public void IntegerSegmentsClipAndRectanglesTouchWithoutIntersecting()
		{
			var seg = new Segment(0, 0, 20, 10);
			// (0,0)-(20,10) cut at x = 10 ends at y = 5. The vertical line is cut to y = 0 and y =
			// 10, so the box's far edge counts as inside.
			seg.Clip(new Rectangle(0, 0, 10, 10));
			Assert.Equal(new Point(10, 5), seg.Point2);
			var vertical = new Segment(4, -5, 4, 50);
			vertical.Clip(new Rectangle(0, 0, 10, 10));
			Assert.Equal(new Point(4, 0), vertical.Point1);
			Assert.Equal(new Point(4, 10), vertical.Point2);
			// Clipping to an empty rectangle throws.
			Assert.Throws<ArgumentException>(() => seg.Clip(new Rectangle(3, 3, 0, 0)));
			var horizontal = new Segment(2, 20, 8, 20);
			// A horizontal segment below the box is moved onto its bottom edge, y = 10, rather
			// than dropped.
			horizontal.Clip(new Rectangle(0, 0, 10, 10));
			Assert.Equal(new Point(2, 10), horizontal.Point1);
			Assert.Equal(new Point(8, 10), horizontal.Point2);

			var r = new RectangleD(0, 0, 10, 10);
			// Boxes that only touch along x = 10 do not intersect, and an overlap of one unit
			// does.
			Assert.False(r.IntersectsWith(new RectangleD(10, 0, 5, 5)));
			Assert.True(r.IntersectsWith(new RectangleD(9, 9, 5, 5)));
			Assert.True(r.Contains(new RectangleD(0, 0, 10, 10)));
			// (10,10) counts as contained here, unlike System.Drawing's Rectangle.Contains, which
			// leaves out the right and bottom edges.
			Assert.True(PointUtility.Contains(new Point(10, 10), new Rectangle(0, 0, 10, 10)));
			// A distance equal to the size is not near.
			Assert.False(PointUtility.IsNear(new Point(0, 0), new Point(2, 0), new Size(2, 2)));
			Assert.Equal(Math.PI / 2, Vector2D.CalculateRotationAngle(new Vector2D(1, 0, 0, 0), new Vector2D(0, 1, 0, 0)), 12);
		}

		[Fact]
		public void PointsRegionGroupsRowRunsForHitTests()
		{
			// Row 1 holds the run x = 1 to 3 and a lone point at x = 5. Row 2 holds x = 2. The gap
			// at (4,1) and the point (3,2) must miss.
			var points = new[] { new PointS(1, 1), new PointS(2, 1), new PointS(3, 1), new PointS(5, 1), new PointS(2, 2) };
			var region = new D2PointsRegion(10, 10, points, Color.Red);
			Assert.True(region.IsIncluded(new Point(3, 1)));
			Assert.True(region.IsIncluded(new Point(5, 1)));
			Assert.False(region.IsIncluded(new Point(4, 1)));
			Assert.True(region.IsIncluded(new Point(2, 2)));
			Assert.False(region.IsIncluded(new Point(3, 2)));
			Assert.False(region.IsPointEmpty);
		}
	}
}
