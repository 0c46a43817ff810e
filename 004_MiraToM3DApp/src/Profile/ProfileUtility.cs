/*
 * Provides static helpers for profile-line geometry and chart drawing. The helpers order a line's
 * endpoints left-to-right, offset parallel lines for multi-line profiles, extend a line to the
 * image border and turn a line horizontal or vertical inside a bounds rectangle. They also place
 * the initial chart cursors and draw text and circles on a TeeChart Graphics3D. None of the
 * helpers keeps state between calls.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.D3Measurement;
using System;

namespace MiraTo.M3DApp.Profile
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	public static class ProfileUtility
	{
		#region IsReverse

		/// <summary>
		/// Reports whether the endpoints run right-to-left, or bottom-to-top when both share the
		/// same X.
		/// </summary>
		public static bool IsReverse(Point ptStart, Point ptEnd)
		{
			return IsReverse(ptStart.X, ptStart.Y, ptEnd.X, ptEnd.Y);
		}

		/// <summary>
		/// An equal X falls through to the Y comparison, so a vertical line counts as reversed only
		/// when it goes upward; identical points are never reversed.
		/// </summary>
		private static bool IsReverse(int x1, int y1, int x2, int y2)
		{
			bool isReverse = false;
			if(x1 > x2)	isReverse = true;
			else if(x1 == x2 && y1 > y2)	isReverse = true;
			return isReverse;
		}

		private static bool IsReverse(float x1, float y1, float x2, float y2)
		{
			bool isReverse = false;
			if(x1 > x2)	isReverse = true;
			else if(x1 == x2 && y1 > y2)	isReverse = true;
			return isReverse;
		}

		/// <summary>
		/// Swaps Start and End so that Start is leftmost, or topmost on a vertical line; a roi with
		/// FixedDirection set keeps the order the user drew.
		/// </summary>
		public static void AdjustStartEnd(ref ProfileLineRoi roi)
		{
			if(!roi.FixedDirection && IsReverse(roi.Start, roi.End))
			{
				Point tempPt = roi.Start;
				roi.Start = roi.End;
				roi.End = tempPt;
			}
		}

		public static void AdjustStartEnd(ref PointF pt1, ref PointF pt2)
		{
			if(IsReverse(pt1.X, pt1.Y, pt2.X, pt2.Y))
			{
				PointF tempPt = pt1;
				pt1 = pt2;
				pt2 = tempPt;
			}
		}

		#endregion

		#region GetMultiLineRoi

		/// <summary>
		/// Returns line i of iLineCount lines, shifted perpendicular to the original by gap pixels.
		/// For 5 lines, gap runs from -2 to 2. With an even count the integer division makes the
		/// spread lopsided: 4 lines give gaps -1 to 2.
		/// </summary>
		public static ProfileLineRoi GetMultiLineRoi(int iLineCount, ProfileLineRoi _line, int i)
		{
			if(_line.Length > 0)
			{
				int gap = i - (iLineCount - 1) / 2;
				// (dy, -dx)/Length is the unit normal. For a horizontal line (0,10)-(100,10) and
				// gap -2 the offset is (0, 2). The int casts truncate toward zero.
				double X_Unit = (double)(_line.End.Y - _line.Start.Y) / _line.Length;
				double Y_Unit = (double)(_line.End.X - _line.Start.X) / _line.Length;
				Size ofst = new Size((int)(X_Unit * gap), (int)(-(Y_Unit * gap)));
				return new ProfileLineRoi(_line.Start + ofst, _line.End + ofst, _line.FixedDirection);
			}
			// A zero-length line has no direction, so it is returned unshifted.
			return _line;
		}

		#endregion

		#region ExtendToEdge

		/// <summary>
		/// Stretches the line through both of its points until it meets the image border, so the
		/// result always runs from its left end to its right end.
		/// </summary>
		public static LineRoiF ExtendToEdge(LineRoiF roi, Size imageSize)
		{
			// Vertical and horizontal lines are handled here because a slope-based function cannot
			// describe a vertical line.
			if(roi.Start.X == roi.End.X) return new LineRoiF(roi.Start.X, 0, roi.End.X, imageSize.Height);
			if(roi.Start.Y == roi.End.Y) return new LineRoiF(0, roi.Start.Y, imageSize.Width, roi.End.Y);

			LinearFunction linearFunction = new LinearFunction(roi.Start, roi.End);
			PointF start, end;
			// With a positive slope Y grows with X. The left end meets either x=0 or the top edge
			// y=0, and the right end meets either x=Width or the bottom edge.
			if(linearFunction.Slope > 0.0)
			{
				float minX = 0;
				double y = linearFunction.Calc(minX);
				// If the line at x=0 falls outside 0..Height, it enters through the top edge
				// instead.
				if(y >= 0 && y <= imageSize.Height)
					start = new PointF(minX, (float)y);
				else
				{
					float minY = 0;
					start = new PointF((float)linearFunction.CalcX(minY), minY);
				}
				minX = imageSize.Width;				
				y = linearFunction.Calc(minX);
				if(y >= 0 && y <= imageSize.Height) 
					end = new PointF(minX, (float)y);
				else
				{
					float maxY = imageSize.Height;
					end = new PointF((float)linearFunction.CalcX(maxY), maxY);
				}
			}
			else
			{
				float minX = 0;
				double y = linearFunction.Calc(minX);
				if(y >= 0 && y <= imageSize.Height)
					start = new PointF(minX, (float)y);
				else
				{
					float maxY = imageSize.Height;
					start = new PointF((float)linearFunction.CalcX(maxY), maxY);
				}
				minX = imageSize.Width;
				y = linearFunction.Calc(minX);
				if(y >= 0 && y <= imageSize.Height) 
					end = new PointF(minX, (float)y);
				else
				{
					float minY = 0;
					end = new PointF((float)linearFunction.CalcX(minY), minY);
				}
			}

			return new LineRoiF(start, end);
		}

		#endregion

		#region RoateToHorizontal/Vertical

		/// <summary>
		/// Returns a horizontal line of the same length, centred on the input's centre and kept
		/// inside bounds. An empty line, or a vertical line spanning exactly Top..Bottom, becomes a
		/// full-width line across the middle of bounds.
		/// </summary>
		public static LineRoi RotateToHorizontal(LineRoi line, Rectangle bounds)
		{
			bool isSearchCenter = false;
			if(line.IsEmpty) isSearchCenter = true;
			else if(line.IsVertical)
			{
				int lineRoiMin;
				int lineRoiMax;
				if(line.Start.Y <= line.End.Y)
				{
					lineRoiMin = line.Start.Y;
					lineRoiMax = line.End.Y;
				}
				else
				{
					lineRoiMin = line.End.Y;
					lineRoiMax = line.Start.Y;
				}
				isSearchCenter = (lineRoiMin == bounds.Top) && 
					(lineRoiMax == bounds.Bottom);
			}
			if(isSearchCenter)
			{
				int yCenter = bounds.Top + bounds.Height / 2;
				return new LineRoi(bounds.Left, yCenter, bounds.Right, yCenter);
			}

			int yTmp = line.Center.Y;
			int xTmp = line.Center.X;
			int lineLengthTmp = line.Length;
			
			// Example: with bounds (0,0,100,50), centre (90,20) and length 40, the line starts at
			// 70, ends at 110 > Right, and is slid back to 60..100.
			lineLengthTmp = Math.Min(lineLengthTmp, bounds.Width);
			int xTmp1 = xTmp - lineLengthTmp / 2;
			xTmp1 = Math.Max(xTmp1, bounds.X);

			int xTmp2 = xTmp1 + lineLengthTmp;
			if(xTmp2 > bounds.Right)
			{
				xTmp2 = bounds.Right;
				xTmp1 = xTmp2 - lineLengthTmp;
			}

			yTmp = Math.Min(yTmp, bounds.Bottom);
			yTmp = Math.Max(yTmp, bounds.Top);

			return new LineRoi(xTmp1, yTmp, xTmp2, yTmp);
		}

		/// <summary>
		/// Mirrors RotateToHorizontal along the other axis. Despite their names, xTmp holds the
		/// centre Y, yTmp holds the centre X, and yCenter holds an X.
		/// </summary>
		public static LineRoi RotateToVertical(LineRoi line, Rectangle bounds)
		{
			bool isSearchCenter = false;
			if(line.IsEmpty) isSearchCenter = true;
			else if(line.IsHorizontal)
			{
				int lineRoiMin;
				int lineRoiMax;
				if(line.Start.X <= line.End.X)
				{
					lineRoiMin = line.Start.X;
					lineRoiMax = line.End.X;
				}
				else
				{
					lineRoiMin = line.End.X;
					lineRoiMax = line.Start.X;
				}
				isSearchCenter = (lineRoiMin == bounds.Left) && 
					(lineRoiMax == bounds.Right);
			}
			if(isSearchCenter)
			{
				int yCenter = bounds.Left + bounds.Width / 2;
				return new LineRoi(yCenter, bounds.Top, yCenter, bounds.Bottom);
			}

			int xTmp = line.Center.Y;
			int yTmp = line.Center.X;
			int lineLengthTmp = line.Length;

			lineLengthTmp = Math.Min(lineLengthTmp, bounds.Height);
			int yTmp1 = xTmp - lineLengthTmp / 2;
			yTmp1 = Math.Max(yTmp1, bounds.Y);

			int yTmp2 = yTmp1 + lineLengthTmp;
			if(yTmp2 > bounds.Bottom)
			{
				yTmp2 = bounds.Bottom;
				yTmp1 = yTmp2 - lineLengthTmp;
			}

			// Clamps the vertical line's X into Left..Right.
			yTmp = Math.Max(yTmp, bounds.Left);
			yTmp = Math.Min(yTmp, bounds.Right);

			return new LineRoi(yTmp, yTmp1, yTmp, yTmp2);
		}

		#endregion

		#region Set Chart Cursor Location

		/// <summary>
		/// Places the vertical cursors 1/20 in from each end of the profile. For a length of 200
		/// they land at 10 and 190. The horizontal cursors sit at the same fraction of a 0..65535
		/// range.
		/// </summary>
		public static void GetFirstProfileCursorLocation(int profileLineLength, out int vCursor1, out int vCursor2, out int hCursor1, out int hCursor2)
		{
			vCursor1 = profileLineLength / 20;
			vCursor2 = profileLineLength - vCursor1;
			hCursor1 = 3276/*65535/20*/;
			hCursor2 = 65535 - hCursor1;
		}

		#endregion

		#region Draw

		/// <summary>
		/// Swaps the chart font for the requested one only while drawing. The finally block
		/// restores the old name and size even if drawing throws. The point size is truncated to an
		/// int.
		/// </summary>
		public static void TextOut(Graphics3D _g, string _text, Point _location, Font _font)
		{
			string _oldFontName	= _g.Font.Name;
			int _oldFontSize = _g.Font.Size;
			try
			{
				_g.Font.Name = _font.FontFamily.Name;
				_g.Font.Size = (int)_font.Size;
				_g.TextOut(_location.X, _location.Y, _text);
			}
			finally
			{
				_g.Font.Name = _oldFontName;
				_g.Font.Size = _oldFontSize;
			}
		}

		/// <summary>
		/// Widens the PointF centre to PointD and delegates to the overload below.
		/// </summary>
		public static void DrawCircle(ChartControlSet chartControl, Graphics3D g, PointF center, double radius, 
			CalibrationUnit unit, CalibrationUnit xUnit, CalibrationUnit yUnit)
		{
			PointD centerD = new PointD(center.X, center.Y);
			DrawCircle(chartControl, g, centerD, radius, unit, xUnit, yUnit);
		}

		/// <summary>
		/// Copies the current pen colour, style and width from g onto the circle. The circle is
		/// then drawn through a ProfileChartGraphics that carries the axis units, because the
		/// radius and centre are given in the unit argument.
		/// </summary>
		public static void DrawCircle(ChartControlSet chartControl, Graphics3D g, PointD center, double radius, 
			CalibrationUnit unit, CalibrationUnit xUnit, CalibrationUnit yUnit)
		{
			ChartCircle circle = new ChartCircle();
			circle.Center = center;
			circle.Radius = radius;
			circle.Unit = unit;
			circle.Color = g.Pen.Color;
			circle.Style = g.Pen.Style;
			circle.Thickness = g.Pen.Width;

			ProfileChartGraphics profileChartGraphics = new ProfileChartGraphics(chartControl, g);
			profileChartGraphics.XAxisUnit = xUnit;
			profileChartGraphics.YAxisUnit = yUnit;

			circle.Draw(profileChartGraphics);
		}

		#endregion
	}
}
