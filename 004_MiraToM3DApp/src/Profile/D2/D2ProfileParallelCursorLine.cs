/*
 * Draws cursor lines for a profile result measured between two base lines. For each visible
 * vertical cursor, it offsets a reference point by the cursor's Position and yields a line
 * parallel to the base lines in that cursor's color. The orientation of the result's measurement
 * line picks one of three cases. A vertical measurement line gives full-width horizontal cursors.
 * A horizontal one gives full-height vertical cursors. A slanted one gives cursors through points
 * on the measurement line, clipped to the image rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.D2
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	internal class D2ProfileParallelCursorLine : D2LineBase
	{
		private IProfileLineCursorCollection cursors;

		public D2ProfileParallelCursorLine(IProfileLineCursorCollection cursors)
		{
			this.cursors = cursors;
		}

		public ProfileResult ProfileResult { get; set; }

		public LineRoi BaseLineRoi1 { get; set; }
		public LineRoi BaseLineRoi2 { get; set; }

		public Size ImageSize { get; set; }

		protected override void DrawLines(Graphics g, Pen pen)
		{

			foreach (var linesSet in GetCursorLines())
			{
				// The pen's color is changed for each line, so the caller's pen keeps the last
				// cursor's color.
				pen.Color = linesSet.Item2;
				g.DrawLine(pen, linesSet.Item1.Start, linesSet.Item1.End);
			}

			return;
		}

		private IEnumerable<Tuple<LineRoi, Color>> GetCursorLines()
		{
			// Nothing is drawn unless a result is set and both base lines are non-empty and have
			// distinct endpoints.
			if (ProfileResult == null) { yield break; }
			if (BaseLineRoi1.IsEmpty) { yield break; }
			if (BaseLineRoi1.Start == BaseLineRoi1.End) { yield break; }
			if (BaseLineRoi2.IsEmpty) { yield break; }
			if (BaseLineRoi2.Start == BaseLineRoi2.End) { yield break; }

			ProfileLineRoi loc = this.ProfileResult.ProfileLine.Location;
			Point startPoint;
			Point endPoint;
			// Orders the endpoints so startPoint has the smaller X; when the X values are equal,
			// startPoint becomes loc.End.
			if (loc.Start.X < loc.End.X)
			{
				startPoint = loc.Start;
				endPoint = loc.End;
			}
			else
			{
				startPoint = loc.End;
				endPoint = loc.Start;
			}

			Size size = this.ImageSize;
			if (startPoint.X == endPoint.X)
			{
				//  X ＝定値のケース
				LineRoi baseline;
				// The base line that starts with the smaller Y is the reference. Example: base
				// lines starting at Y 100 and 140 with Position 25 give a cursor at Y 125.
				if (BaseLineRoi1.Start.Y < BaseLineRoi2.Start.Y)
				{
					baseline = BaseLineRoi1;
				}
				else
				{
					baseline = BaseLineRoi2;
				}

				foreach (ProfileLineVerticalCursor cur in cursors.VerticalCursors)
				{
					if (!cur.Visible)
					{
						continue;
					}
					int ycur = baseline.Start.Y + cur.Position;
					LineRoi fCursor = new LineRoi(0, ycur, size.Width, ycur);
					yield return new Tuple<LineRoi, Color>(fCursor, cur.Color);
				}
			}
			else if (startPoint.Y == endPoint.Y)
			{
				//  Y ＝定値のケース
				LineRoi baseline;
				// The base line that starts with the smaller X is the reference, and cursors are
				// drawn at its start X plus Position.
				if (BaseLineRoi1.Start.X < BaseLineRoi2.Start.X)
				{
					baseline = BaseLineRoi1;
				}
				else
				{
					baseline = BaseLineRoi2;
				}

				foreach (ProfileLineVerticalCursor cur in cursors.VerticalCursors)
				{
					if (!cur.Visible)
					{
						continue;
					}
					int xcur = baseline.Start.X + cur.Position;
					LineRoi fCursor = new LineRoi(xcur, 0, xcur, size.Height);
					yield return new Tuple<LineRoi, Color>(fCursor, cur.Color);
				}
			}
			else
			{
				// それ以外
				// 計測線
				LinearFunction funcResult = new LinearFunction(startPoint, endPoint);

				// ベースとなる直線
				LinearFunction func1 = new LinearFunction(BaseLineRoi1.Start, BaseLineRoi1.End);
				LinearFunction func2 = new LinearFunction(BaseLineRoi2.Start, BaseLineRoi2.End);
				// CalcX gives X for a given Y, as used with curY below, so these are the X values
				// where each base line meets Y 0. The smaller one picks the base line whose slope
				// the cursors copy.
				double y1 = func1.CalcX(0);
				double y2 = func2.CalcX(0);
				LineRoi baseRoi;
				if (y1 < y2)
				{
					baseRoi = BaseLineRoi1;
				}
				else
				{
					baseRoi = BaseLineRoi2;
				}
				LinearFunction funcBase = new LinearFunction(baseRoi.Start, baseRoi.End);

				foreach (ProfileLineVerticalCursor cur in cursors.VerticalCursors)
				{
					if (!cur.Visible)
					{
						continue;
					}
					int pos = cur.Position;

					// 計測線から垂直なカーソル位置の中心点
					PointF b;
					// When XTarget is false, the offset is stepped along Y from startPoint toward
					// endPoint and X is taken on the measurement line. Otherwise it is stepped
					// along X from the left end.
					if (!this.ProfileResult.SectionDatas[0].XTarget)
					{
						//Y truthBase
						int curY;
						if (startPoint.Y < endPoint.Y)
						{
							curY = startPoint.Y + pos;
						}
						else
						{
							curY = startPoint.Y - pos;
						}
						b = new PointF((float)funcResult.CalcX(curY), (float)curY);
					}
					else
					{
						//X truthBase
						int curX = pos + startPoint.X;
						b = new PointF((int)curX, (float)funcResult.Calc(curX));
					}

					// カーソルライン
					LinearFunction funcCur = new LinearFunction(funcBase.Slope, b);

					// 画像範囲内への切り取り
					Rectangle rect = new Rectangle(new Point(0, 0), size);
					// Clips the cursor to the image rectangle. A null result means the cursor
					// misses the image and is skipped; the crossing points are rounded up to whole
					// pixels.
					PointF[] points = funcCur.GetIntersection(rect);
					if (points != null)
					{
						LineRoi line = new LineRoi(Point.Ceiling(points[0]), Point.Ceiling(points[1]));
						yield return new Tuple<LineRoi, Color>(line, cur.Color);
					}
				}
			}
		}
	}
}
