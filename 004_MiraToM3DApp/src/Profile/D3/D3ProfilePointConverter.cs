/*
 * Maps a mouse position on the 3D viewer to an image (model) point, using screen/model conversions
 * supplied by the caller. The four corners of imageViewBounds are projected to the screen. If the
 * mouse is inside the viewer and inside that projected quadrilateral, it is converted directly and
 * clamped to the bounds. Otherwise the mouse is snapped to the nearest point on the
 * quadrilateral's edges, converted, clamped and pinned to the matching image border, so a drag
 * outside the image still yields a point on its edge.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Profile.D3 {
internal static class D3ProfilePointConverter
{
    static public bool ConvertMousePointToModel(System.Drawing.Point ptMouse, System.Drawing.Rectangle imageViewBounds, System.Drawing.Rectangle viewerBounds, Func<Point, Point?> funcScreenToModel, Func<Point, PointD> funcModelToScreen, out Point ptModel)
	{
		PointD ptMouseD = new PointD(ptMouse.X, ptMouse.Y);
		
		// c0-c2
		// |    |
		// c1-c3
		var c0 = funcModelToScreen(new Point(imageViewBounds.Left, imageViewBounds.Top));
		var c1 = funcModelToScreen(new Point(imageViewBounds.Left, imageViewBounds.Bottom));
		var c2 = funcModelToScreen(new Point(imageViewBounds.Right, imageViewBounds.Top));
		var c3 = funcModelToScreen(new Point(imageViewBounds.Right, imageViewBounds.Bottom));

		Nullable<int> fixX = null;
		Nullable<int> fixY = null;
		
		if (viewerBounds.Contains(ptMouse))
		{
			bool bInnerRect = false;
			PointD[] corners = new PointD[4];

			/* Ž–‚ňŒü‚«‚ñ‚ň‚α‚ρˆĘ’u‚Š‚Η‚€‚Ĺ‚ĺ”»‚Ť‚ŮItem‚ŕ‚ç‚Á‚Ę‚Ż‚έ */
			var v1 = new Vector2D(c0.X, c0.Y, c1.X, c1.Y);
			var v2 = new Vector2D(c0.X, c0.Y, c2.X, c2.Y);
			var theta = Vector2D.CalculateRotationAngle(v1, v2);
			// The sign of the angle between the c0-c1 and c0-c2 edges shows which way the
			// projection is mirrored. The corners are put in an order that walks the quad in one
			// winding direction either way.
			if (theta <= 0)
			{
				corners[0] = new PointD(c0.X, c0.Y);
				corners[1] = new PointD(c1.X, c1.Y);
				corners[2] = new PointD(c3.X, c3.Y);
				corners[3] = new PointD(c2.X, c2.Y);
			}
			else
			{
				corners[0] = new PointD(c0.X, c0.Y);
				corners[1] = new PointD(c2.X, c2.Y);
				corners[2] = new PointD(c3.X, c3.Y);
				corners[3] = new PointD(c1.X, c1.Y);
			}

			// With that winding, a point is inside when it lies on the same side of all four
			// edges; zero cross products count, so points on an edge are inside.
			if (
				Vector2D.CrossProduct(new Vector2D(corners[0], corners[1]), new Vector2D(corners[0], ptMouseD)) <= 0
				&& Vector2D.CrossProduct(new Vector2D(corners[1], corners[2]), new Vector2D(corners[1], ptMouseD)) <= 0
				&& Vector2D.CrossProduct(new Vector2D(corners[2], corners[3]), new Vector2D(corners[2], ptMouseD)) <= 0
				&& Vector2D.CrossProduct(new Vector2D(corners[3], corners[0]), new Vector2D(corners[3], ptMouseD)) <= 0
				)
			{
				bInnerRect = true;
			}

			if (bInnerRect)
			{
				var pt = funcScreenToModel(ptMouse);
				if (pt.HasValue)
				{
					ptModel = pt.Value;
					ptModel.X = Math.Max(Math.Min(ptModel.X, imageViewBounds.Right), imageViewBounds.Left);
					ptModel.Y = Math.Max(Math.Min(ptModel.Y, imageViewBounds.Bottom), imageViewBounds.Top);
					return true;
				}
				else
				{
					// A failed direct conversion returns false without trying the edge fallback.
					ptModel = Point.Empty;
					return false;
				}
			}
		}

		var ptNear = PointD.NaN;
		double distance = double.MaxValue;
		// For one edge, this drops a perpendicular from the mouse onto the edge's line and clamps
		// its foot into the edge's bounding box. It records that point in ptNear, and returns
		// true, only when it is strictly closer than any earlier edge.
		var func = new Func<PointD, PointD, bool>((p1, p2) =>
		{
			var ptCrossing = Geometrical.CalculateIntersection(Geometrical.CalculatePerpendicular(new SegmentD(p1, p2), ptMouseD), new Line(p1, p2));
			if (ptCrossing.IsNaN)
			{
				return false;
			}

			double xMin = Math.Min(p1.X, p2.X);
			double xMax = Math.Max(p1.X, p2.X);
			double yMin = Math.Min(p1.Y, p2.Y);
			double yMax = Math.Max(p1.Y, p2.Y);

			PointD ptMinDistance = default(PointD);
			ptMinDistance.X = Math.Max(Math.Min(ptCrossing.X, xMax), xMin);
			ptMinDistance.Y = Math.Max(Math.Min(ptCrossing.Y, yMax), yMin);

			double d = Geometrical.CalculateDistance(ptMinDistance, ptMouseD);
			if (d < distance)
			{
				ptNear = ptMinDistance;
				distance = d;
				return true;
			}
			return false;
		});

		// Edges are tried in the order left, top, bottom, right, and a tie keeps the earlier edge.
		// Each hit pins one model coordinate to that border.
		if (func(c0, c1))
		{
			fixX = imageViewBounds.Left;
			fixY = null;
		}
		if (func(c0, c2))
		{
			fixX = null;
			fixY = imageViewBounds.Top;
		}
		if (func(c1, c3))
		{
			fixX = null;
			fixY = imageViewBounds.Bottom;
		}
		if (func(c2, c3))
		{
			fixX = imageViewBounds.Right;
			fixY = null;
		}

		if (ptNear.IsNaN)
		{
			ptModel = Point.Empty;
			return false;
		}
		else
		{
			int x = (int)Math.Round(ptNear.X);
			int y = (int)Math.Round(ptNear.Y);
			var pt =funcScreenToModel(new Point(x, y));
			if(!pt.HasValue)
			{
				ptModel = Point.Empty;
				return false;
			}

			ptModel = pt.Value;
			ptModel.X = Math.Max(Math.Min(ptModel.X, imageViewBounds.Right), imageViewBounds.Left);
			ptModel.Y = Math.Max(Math.Min(ptModel.Y, imageViewBounds.Bottom), imageViewBounds.Top);

			// A non-NaN ptNear means some edge was hit, and every hit sets exactly one of fixX and
			// fixY, so fixY has a value whenever fixX does not.
			if (fixX.HasValue)
			{
				ptModel.X = fixX.Value;
			}
			else
			{
				ptModel.Y = fixY.Value;
			}
			return true;
		}
	}
}

}
