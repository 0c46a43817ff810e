/*
 * Static helpers for a 3D image viewer. They cover axis-to-model mapping, choosing which
 * bounding-box edges carry axis labels in the current view, nearest-neighbour line maps for
 * resizing, null-terminated string decoding, calibration and unit handling, integer circle
 * outlines, building the quads drawn for slicers and cutters, and native OpenGL, GLU, GDI, user32,
 * kernel32, OLE and libtiff entry points. Most helpers are stateless and independent. The axis
 * helpers form a chain: GetAxisGraduationPositions builds twelve box edges, FindOuterAxisEdge
 * picks one per axis, and it relies on IsAxisEdgeVisible and IsFrontFace, which read the viewer's
 * current ModelView. CreateSlicerSquares sorts its inputs with the Compare helpers before building
 * squares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.ArrayData;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core.Utility;

internal partial class Module1
{
	/// <summary>
	/// Maps the distance of value from axisStartValue, as a fraction of axisSize, linearly onto
	/// modelMin..modelMax. Because the distance is absolute, values on either side of the start
	/// give the same result. Example: value 15, start 10, size 20, model range -1..1 gives 5/20*2-1
	/// = -0.5. An axisSize of 0 gives Infinity, or NaN when value equals the start.
	/// </summary>
	internal static double AxisToModelValue(double value, double axisStartValue, double axisSize, double modelMin, double modelMax)
	{
		return Math.Abs(value - axisStartValue) / axisSize * (modelMax - modelMin) + modelMin;
	}

	/// <summary>
	/// Plain dot product of the three components, used by IsFrontFace to compare a face normal with
	/// the direction toward the origin.
	/// </summary>
	internal static double InnerProduct(Point3D v1, Point3D v2)
	{
		return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
	}

	/// <summary>
	/// Decides whether the triangle point1, point2, point3, already in view space, faces the
	/// origin. It does this by checking that the normal from D3Utility.GetNormal has a positive dot
	/// product with the vector from point1 to the origin. Swapping two points reverses the normal
	/// from GetNormal, so the point order decides which side counts as front. Zero counts as not
	/// front.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsFrontFace(Point3D point1, Point3D point2, Point3D point3, ModelView mv)
	{
		// The same Z offset, taken from the translate matrix, is added to all three points so they
		// keep their relative positions. Only their position relative to the origin, and so the
		// eye vector below, moves.
		point1.Z = point1.Z + mv.TranslateMatrix[2, 3] * 2.0;
		point2.Z = point2.Z + mv.TranslateMatrix[2, 3] * 2.0;
		point3.Z = point3.Z + mv.TranslateMatrix[2, 3] * 2.0;
		Point3D normal = D3Utility.GetNormal(point1, point2, point3);
		// With the eye taken at the origin, this is the vector from the triangle's first corner
		// toward the eye.
		Point3D toEye = new Point3D(-point1.X, -point1.Y, -point1.Z);
		return InnerProduct(normal, toEye) > 0.0;
	}

	/// <summary>
	/// An edge of the axis box is reported when its two neighbouring faces disagree: one faces the
	/// viewer and the other faces away, so the edge lies on the box outline. The right-hand
	/// triangle passes end before start so that both faces are wound consistently around the shared
	/// edge. Result: true when the left face is front and the right face is back, or when the left
	/// face is back and the right face is front.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAxisEdgeVisible(Point3D start, Point3D end, Point3D left, Point3D right, ModelView mv)
	{
		Point3D transformedStart = mv.Matrix.Transform(start);
		Point3D transformedEnd = mv.Matrix.Transform(end);
		Point3D transformedLeft = mv.Matrix.Transform(left);
		Point3D transformedRight = mv.Matrix.Transform(right);
		bool leftIsFront = IsFrontFace(transformedStart, transformedEnd, transformedLeft, mv);
		bool rightIsBack = !IsFrontFace(transformedEnd, transformedStart, transformedRight, mv);
		return leftIsFront == rightIsBack;
	}

	/// <summary>
	/// Scans the four candidate edges starting at offset. Among those IsAxisEdgeVisible accepts, it
	/// keeps the one owning the endpoint with the largest screen Y from GetD2Position, and on equal
	/// Y the larger X. The best values start at 0, so an endpoint with negative Y never wins. If no
	/// candidate wins, the result stays 0, which is index 0 of the arrays rather than offset.
	/// </summary>
	internal static int FindOuterAxisEdge(Point3D[] starts, Point3D[] ends, Point3D[] lefts, Point3D[] rights, int offset, D3ViewOpenGL openGL)
	{
		int result = 0;
		int maxValue = 0;
		int subValue = 0;
		for (int index = offset; index < offset + 4; index++)
		{
			// Only outline edges compete; hidden or interior edges are skipped entirely.
			if (IsAxisEdgeVisible(starts[index], ends[index], lefts[index], rights[index], openGL.CurrentModelView))
			{
				// Both endpoints of an edge are tested, because either end may be the extreme
				// point on screen.
				Point startPosition = openGL.GetD2Position(starts[index]);
				if (startPosition.Y > maxValue)
				{
					result = index;
					maxValue = startPosition.Y;
					subValue = startPosition.X;
				}
				else if (startPosition.Y == maxValue && startPosition.X > subValue)
				{
					result = index;
					subValue = startPosition.X;
				}
				// Same comparison for the far endpoint; a later edge replaces an earlier one only
				// with a strictly larger Y, or the same Y and strictly larger X.
				Point endPosition = openGL.GetD2Position(ends[index]);
				if (endPosition.Y > maxValue)
				{
					result = index;
					maxValue = endPosition.Y;
					subValue = endPosition.X;
				}
				else if (endPosition.Y == maxValue && endPosition.X > subValue)
				{
					result = index;
					subValue = endPosition.X;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Writes, through the six pointers, the two fixed coordinates of the line each axis's
	/// graduations are drawn along. For example, xAxisY and xAxisZ are the Y and Z of the edge
	/// running along X. All six pointers must point to writable doubles. With autoMove the edge is
	/// chosen from the current view; without it the fixed graduation constants are used.
	/// </summary>
	internal static unsafe void GetAxisGraduationPositions(D3ViewOpenGL openGL, double* xAxisY, double* xAxisZ, double* yAxisX, double* yAxisZ, double* zAxisX, double* zAxisY, [MarshalAs(UnmanagedType.U1)] bool autoMove)
	{
		if (autoMove)
		{
			double xMin = D3ViewerConstants.AxisTextXMin;
			double xMax = D3ViewerConstants.AxisTextXMax;
			double yMin = D3ViewerConstants.AxisTextYMin;
			double yMax = D3ViewerConstants.AxisTextYMax;
			double zMin = D3ViewerConstants.AxisTextZMin;
			double zMax = D3ViewerConstants.AxisTextZMax;
			// Twelve edges of the box spanned by the AxisText limits. For each edge, lefts and
			// rights hold a third corner; together with the edge, each third corner spans one of
			// the two faces meeting at that edge. For example, edge 0 with its left corner lies in
			// the face y = yMin, and with its right corner in the face z = zMin.
			Point3D[] starts = new Point3D[12];
			Point3D[] ends = new Point3D[12];
			Point3D[] lefts = new Point3D[12];
			Point3D[] rights = new Point3D[12];
			// Indices 0 to 3 are the four edges parallel to X, one for each combination of Y and Z
			// extremes.
			starts[0] = new Point3D(xMin, yMin, zMin);
			ends[0] = new Point3D(xMax, yMin, zMin);
			lefts[0] = new Point3D(xMin, yMin, zMax);
			rights[0] = new Point3D(xMin, yMax, zMin);
			starts[1] = new Point3D(xMin, yMax, zMin);
			ends[1] = new Point3D(xMax, yMax, zMin);
			lefts[1] = new Point3D(xMin, yMin, zMin);
			rights[1] = new Point3D(xMin, yMax, zMax);
			starts[2] = new Point3D(xMin, yMin, zMax);
			ends[2] = new Point3D(xMax, yMin, zMax);
			lefts[2] = new Point3D(xMin, yMax, zMax);
			rights[2] = new Point3D(xMin, yMin, zMin);
			starts[3] = new Point3D(xMin, yMax, zMax);
			ends[3] = new Point3D(xMax, yMax, zMax);
			lefts[3] = new Point3D(xMin, yMax, zMin);
			rights[3] = new Point3D(xMin, yMin, zMax);
			// Indices 4 to 7 are the four edges parallel to Y.
			starts[4] = new Point3D(xMin, yMin, zMin);
			ends[4] = new Point3D(xMin, yMax, zMin);
			lefts[4] = new Point3D(xMax, yMin, zMin);
			rights[4] = new Point3D(xMin, yMin, zMax);
			starts[5] = new Point3D(xMax, yMin, zMin);
			ends[5] = new Point3D(xMax, yMax, zMin);
			lefts[5] = new Point3D(xMax, yMin, zMax);
			rights[5] = new Point3D(xMin, yMin, zMin);
			starts[6] = new Point3D(xMin, yMin, zMax);
			ends[6] = new Point3D(xMin, yMax, zMax);
			lefts[6] = new Point3D(xMin, yMin, zMin);
			rights[6] = new Point3D(xMax, yMin, zMax);
			starts[7] = new Point3D(xMax, yMin, zMax);
			ends[7] = new Point3D(xMax, yMax, zMax);
			lefts[7] = new Point3D(xMin, yMin, zMax);
			rights[7] = new Point3D(xMax, yMin, zMin);
			// Indices 8 to 11 are the four edges parallel to Z.
			starts[8] = new Point3D(xMin, yMin, zMin);
			ends[8] = new Point3D(xMin, yMin, zMax);
			lefts[8] = new Point3D(xMin, yMax, zMin);
			rights[8] = new Point3D(xMax, yMin, zMin);
			starts[9] = new Point3D(xMax, yMin, zMin);
			ends[9] = new Point3D(xMax, yMin, zMax);
			lefts[9] = new Point3D(xMin, yMin, zMin);
			rights[9] = new Point3D(xMax, yMax, zMin);
			starts[10] = new Point3D(xMin, yMax, zMin);
			ends[10] = new Point3D(xMin, yMax, zMax);
			lefts[10] = new Point3D(xMax, yMax, zMin);
			rights[10] = new Point3D(xMin, yMin, zMin);
			starts[11] = new Point3D(xMax, yMax, zMin);
			ends[11] = new Point3D(xMax, yMax, zMax);
			lefts[11] = new Point3D(xMax, yMin, zMin);
			rights[11] = new Point3D(xMin, yMax, zMin);
			// Each call searches only its own group of four, so the offsets 0, 4 and 8 must match
			// the grouping above. The chosen edge's start supplies the two coordinates that are
			// constant along that edge.
			int xEdge = FindOuterAxisEdge(starts, ends, lefts, rights, 0, openGL);
			int yEdge = FindOuterAxisEdge(starts, ends, lefts, rights, 4, openGL);
			int zEdge = FindOuterAxisEdge(starts, ends, lefts, rights, 8, openGL);
			*xAxisY = starts[xEdge].Y;
			*xAxisZ = starts[xEdge].Z;
			*yAxisX = starts[yEdge].X;
			*yAxisZ = starts[yEdge].Z;
			*zAxisX = starts[zEdge].X;
			*zAxisY = starts[zEdge].Y;
		}
		else
		{
			*xAxisY = D3ViewerConstants.AxisXGraduationY;
			*xAxisZ = D3ViewerConstants.AxisXGraduationZ;
			*yAxisX = D3ViewerConstants.AxisYGraduationX;
			*yAxisZ = D3ViewerConstants.AxisYGraduationZ;
			*zAxisX = D3ViewerConstants.AxisZGraduationX;
			*zAxisY = D3ViewerConstants.AxisZGraduationY;
		}
	}

	/// <summary>
	/// Fills nearest-lower source indices for every destination row and column: map[d] = floor(d *
	/// src / dest), clamped to src - 1. Example: source 3, destination 5 gives scale 0.6 and the
	/// map 0, 0, 1, 1, 2. Throws when the destination is smaller than the source in either
	/// dimension. Both arrays must hold at least the destination size, and equal sizes give the
	/// identity map.
	/// </summary>
	internal static void CreateEnlargeLineMap(Size srcSize, Size destSize, int[] xLineMap, int[] yLineMap)
	{
		if (destSize.Width < srcSize.Width || destSize.Height < srcSize.Height)
		{
			throw new ArgumentException("destSize");
		}
		if (srcSize.Height != destSize.Height)
		{
			double height = srcSize.Height;
			double scale = height / destSize.Height;
			for (int y = destSize.Height - 1; y >= 0; y--)
			{
				// The cast truncates, and y is never negative here, so this is a floor.
				int srcY = (int)(y * scale);
				// Clamp against floating-point rounding that could land on src itself.
				if (srcY >= srcSize.Height)
				{
					srcY = srcSize.Height - 1;
				}
				yLineMap[y] = srcY;
			}
		}
		else
		{
			for (int y = destSize.Height - 1; y >= 0; y--)
			{
				yLineMap[y] = y;
			}
		}
		if (srcSize.Width != destSize.Width)
		{
			double width = srcSize.Width;
			double scale = width / destSize.Width;
			for (int x = destSize.Width - 1; x >= 0; x--)
			{
				int srcX = (int)(x * scale);
				if (srcX >= srcSize.Width)
				{
					srcX = srcSize.Width - 1;
				}
				xLineMap[x] = srcX;
			}
		}
		else
		{
			for (int x = destSize.Width - 1; x >= 0; x--)
			{
				xLineMap[x] = x;
			}
		}
	}

	/// <summary>
	/// Builds the inverse of the enlarge map, indexed by source line. Each source row or column
	/// receives the smallest destination index that maps to it. Example: source 3, destination 5
	/// sends destinations 0 and 1 to 0, 2 and 3 to 1, and 4 to 2, so yLineMap becomes 0, 2, 4. It
	/// has the same size precondition as CreateEnlargeLineMap.
	/// </summary>
	internal static void CreateReduceLineMap(Size srcSize, Size destSize, int[] xLineMap, int[] yLineMap)
	{
		if (destSize.Width < srcSize.Width || destSize.Height < srcSize.Height)
		{
			throw new ArgumentException("destSize");
		}
		// int.MaxValue is the starting value, so Math.Min below can keep the smallest destination
		// index; any entry no destination reaches keeps this value.
		for (int index = 0; index < xLineMap.Length; index++)
		{
			xLineMap[index] = int.MaxValue;
		}
		for (int index = 0; index < yLineMap.Length; index++)
		{
			yLineMap[index] = int.MaxValue;
		}
		if (srcSize.Height != destSize.Height)
		{
			double height = srcSize.Height;
			double scale = height / destSize.Height;
			// The visiting order does not affect the result, because each entry keeps the minimum
			// across all destinations mapping to it.
			for (int y = destSize.Height - 1; y >= 0; y--)
			{
				int srcY = (int)(y * scale);
				if (srcY >= srcSize.Height)
				{
					srcY = srcSize.Height - 1;
				}
				yLineMap[srcY] = Math.Min(yLineMap[srcY], y);
			}
		}
		else
		{
			for (int y = destSize.Height - 1; y >= 0; y--)
			{
				yLineMap[y] = y;
			}
		}
		if (srcSize.Width != destSize.Width)
		{
			double width = srcSize.Width;
			double scale = width / destSize.Width;
			for (int x = destSize.Width - 1; x >= 0; x--)
			{
				int srcX = (int)(x * scale);
				if (srcX >= srcSize.Width)
				{
					srcX = srcSize.Width - 1;
				}
				xLineMap[srcX] = Math.Min(xLineMap[srcX], x);
			}
		}
		else
		{
			for (int x = destSize.Width - 1; x >= 0; x--)
			{
				// With equal widths the map is the identity, so the array must hold at least the
				// destination width.
				xLineMap[x] = x;
			}
		}
	}

	/// <summary>
	/// Decodes a fixed-size byte buffer as Shift-JIS text, up to the first zero byte. Without a
	/// zero byte the whole array is decoded, and an empty array gives an empty string.
	/// </summary>
	internal static string ShiftJisBytesToString(byte[] b)
	{
		int length = b.Length;
		for (int index = 0; index < b.Length; index++)
		{
			if (b[index] == 0)
			{
				length = index;
				break;
			}
		}
		byte[] array = new byte[length];
		Array.Copy(b, 0, array, 0, array.Length);
		return Encoding.GetEncoding("Shift-jis").GetString(array);
	}

	/// <summary>
	/// Alias that fixes the byte-string encoding to Shift-JIS.
	/// </summary>
	internal static string BytesToString(byte[] b)
	{
		return ShiftJisBytesToString(b);
	}

	/// <summary>
	/// Decodes a UTF-16 little-endian buffer (Encoding.Unicode) up to the first zero code unit.
	/// Only even offsets are checked, so a zero pair that straddles two characters is not taken as
	/// the terminator.
	/// </summary>
	internal static string UnicodeBytesToString(byte[] b)
	{
		int length = b.Length;
		for (int index = 0; index < b.Length; index += 2)
		{
			if (b[index] == 0 && b[index + 1] == 0)
			{
				length = index;
				break;
			}
		}
		byte[] array = new byte[length];
		Array.Copy(b, 0, array, 0, array.Length);
		return Encoding.Unicode.GetString(array);
	}

	/// <summary>
	/// Palette size per image type: 256 for 8-bit and for the deeper gray and indexed types, 1 for
	/// the packed RGB types including RGBA32, and -1 for anything else such as NotImage or Complex.
	/// </summary>
	internal static int GetPaletteEntryCount(ImageTypes type)
	{
		switch (type)
		{
		case ImageTypes.Gray8:
		case ImageTypes.RGB8:
			return 256;
		case ImageTypes.Gray10:
		case ImageTypes.Gray12:
		case ImageTypes.Gray16:
		case ImageTypes.Index10:
		case ImageTypes.Index12:
		case ImageTypes.Index16:
			return 256;
		case ImageTypes.RGB24:
		case ImageTypes.RGB30:
		case ImageTypes.RGB36:
		case ImageTypes.RGB48:
			return 1;
		case ImageTypes.RGBA32:
			return 1;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Forwards to the three-argument overload with a fixed third argument of 1048576; the pointer
	/// is passed through unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateInBlocks(BlockByteArray* b, int dataCount)
	{
		return AllocateInBlocks(b, dataCount, 1048576);
	}

	/// <summary>
	/// Splits a line at every separator. The whole line is trimmed first, and whitespace after each
	/// separator is removed, but whitespace just before a separator is kept. Example with ',': "a ,
	/// b,,c " gives "a ", "b", "" and "c". An empty line gives one empty element, and a null line
	/// throws.
	/// </summary>
	internal static string[] SplitLine(string line, [MarshalAs(UnmanagedType.U2)] char separator)
	{
		List<string> list = new List<string>();
		line = line.Trim();
		int index = line.IndexOf(separator);
		while (index >= 0)
		{
			list.Add(line.Substring(0, index));
			line = line.Remove(0, index + 1).TrimStart(null);
			index = line.IndexOf(separator);
		}
		list.Add(line);
		return list.ToArray();
	}

	/// <summary>
	/// Computes the size of one pixel step on each axis: size / (pixels - 1). A non-positive size
	/// gives NaN for that axis. The combined calibration is the smaller of the two when both exist,
	/// otherwise whichever exists, otherwise NaN. Example: xSize 100 over 101 pixels gives 1.0,
	/// ySize 60 over 121 gives 0.5, so calib is 0.5. A width or height of 1 divides by zero and
	/// yields Infinity, which counts as a valid value here.
	/// </summary>
	internal static unsafe void CalculateCalibration(double xSize, double ySize, int imageWidth, int imageHeight, double* calib, double* xCalib, double* yCalib)
	{
		double xValue = (xSize <= 0.0) ? double.NaN : (xSize / (imageWidth - 1));
		*xCalib = xValue;
		double yValue = (ySize <= 0.0) ? double.NaN : (ySize / (imageHeight - 1));
		*yCalib = yValue;
		if (!double.IsNaN(*xCalib) && !double.IsNaN(*yCalib))
		{
			*calib = Math.Min(*xCalib, *yCalib);
		}
		else if (!double.IsNaN(*xCalib))
		{
			*calib = *xCalib;
		}
		else if (!double.IsNaN(*yCalib))
		{
			*calib = *yCalib;
		}
		else
		{
			*calib = double.NaN;
		}
	}

	/// <summary>
	/// Inverse of CalculateCalibration: pixels = round(size / calib) + 1. Example: size 100 with
	/// calib 0.5 gives 201. Math.Round rounds halves to even, so 2.5 becomes 2. A dimension stays 1
	/// when its size is not positive, calib is NaN, or calib exceeds the size.
	/// </summary>
	internal static unsafe void CalculateImageSize(double xSize, double ySize, double calib, int* imageWidth, int* imageHeight)
	{
		*imageWidth = 1;
		if (xSize > 0.0 && !double.IsNaN(calib) && calib <= xSize)
		{
			*imageWidth = (int)Math.Round(xSize / calib) + 1;
		}
		*imageHeight = 1;
		if (ySize > 0.0 && !double.IsNaN(calib) && calib <= ySize)
		{
			*imageHeight = (int)Math.Round(ySize / calib) + 1;
		}
	}

	/// <summary>
	/// Returns half the base size by integer division, never less than 1; for example, 5 gives 2
	/// and 1 gives 1. A base of 0 or less returns 2000.
	/// </summary>
	internal static int GetHalfPixelSize(int basePixelSize)
	{
		int result = 2000;
		if (basePixelSize > 0)
		{
			int half = basePixelSize / 2;
			result = ((half > 1) ? half : 1);
		}
		return result;
	}

	/// <summary>
	/// Relative comparison: equal when the difference is within 1% of the larger magnitude.
	/// Example: 100 and 99.2 give tolerance 1.0, so true. Two zeros compare equal, and any NaN
	/// makes the result false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAlmostEqual(double value1, double value2)
	{
		double tolerance = Math.Max(Math.Abs(value1), Math.Abs(value2)) / 100.0;
		return Math.Abs(value1 - value2) <= tolerance;
	}

	/// <summary>
	/// Average of the two axis calibrations. A NaN axis is ignored, and 1.0 is returned when both
	/// are NaN.
	/// </summary>
	internal static double GetMeanCalibration(double xCalib, double yCalib)
	{
		if (double.IsNaN(xCalib) && double.IsNaN(yCalib))
		{
			return 1.0;
		}
		if (double.IsNaN(xCalib))
		{
			return yCalib;
		}
		if (double.IsNaN(yCalib))
		{
			return xCalib;
		}
		return (xCalib + yCalib) * 0.5;
	}

	/// <summary>
	/// Rounds halves away from zero, so 2.5 gives 3 and -2.5 gives -3. Math.Round's default would
	/// give 2 and -2.
	/// </summary>
	internal static Point RoundToPoint(double x, double y)
	{
		Point result = new Point((int)Math.Round(x, MidpointRounding.AwayFromZero), (int)Math.Round(y, MidpointRounding.AwayFromZero));
		return result;
	}

	/// <summary>
	/// Produces integer outline points for a circle in the order top, right, bottom, left, built
	/// from four quarter lists. The outer loop steps one unit at a time along the horizontal radius
	/// and computes the matching vertical offset. Example: center (10,10), radius 5, step 3 gives
	/// offset 4 and the points (13,6), (13,14), (7,14), (7,6). Points are rounded separately, so
	/// neighbouring points can repeat and nothing removes the duplicates.
	/// </summary>
	internal static List<Point> GetCirclePoints(ref Circle circle)
	{
		PointD center = circle.Center;
		double top = center.Y - circle.Radius;
		double left = center.X - circle.Radius;
		// The bounds pass through RectangleF, so center and radius are reduced to float precision
		// before the points are computed.
		RectangleF bounds = new RectangleF((float)left, (float)top, (float)(circle.Radius * 2.0), (float)(circle.Radius * 2.0));
		double radiusX = bounds.Width * 0.5;
		double radiusY = bounds.Height * 0.5;
		double centerX = bounds.Left + radiusX;
		double centerY = bounds.Top + radiusY;
		List<Point> points = new List<Point>();
		List<Point> secondQuarter = new List<Point>();
		List<Point> lowerHalf = new List<Point>();
		List<Point> fourthQuarter = new List<Point>();
		if (bounds.Width >= bounds.Height)
		{
			points.Add(RoundToPoint(centerX, centerY - radiusY));
			lowerHalf.Add(RoundToPoint(centerX, centerY + radiusY));
			// Steps stop strictly below the radius; the exact right and left extremes are appended
			// after the loop instead.
			for (int step = 1; step < radiusX; step++)
			{
				// sin(acos(t)) equals sqrt(1 - t*t), so this is the vertical half-height of the
				// circle at horizontal distance step from the center.
				double offsetY = Math.Sin(Math.Acos(step / radiusX)) * radiusY;
				double upperY = centerY - offsetY;
				double rightX = step + centerX;
				points.Add(RoundToPoint(rightX, upperY));
				double lowerY = offsetY + centerY;
				// Inserting at the front reverses this quarter, so it later runs from the right
				// extreme down to the bottom rather than back up.
				secondQuarter.Insert(0, RoundToPoint(rightX, lowerY));
				double leftX = centerX - step;
				lowerHalf.Add(RoundToPoint(leftX, lowerY));
				fourthQuarter.Insert(0, RoundToPoint(leftX, upperY));
			}
			points.Add(RoundToPoint(centerX + radiusX, centerY));
			lowerHalf.Add(RoundToPoint(centerX - radiusX, centerY));
		}
		else
		{
			points.Add(RoundToPoint(centerX + radiusX, centerY));
			lowerHalf.Add(RoundToPoint(centerX - radiusX, centerY));
			for (int step = 1; step < radiusY; step++)
			{
				double offsetX = Math.Cos(Math.Asin(step / radiusY)) * radiusX;
				double upperY = centerY - step;
				double rightX = offsetX + centerX;
				points.Add(RoundToPoint(rightX, upperY));
				double leftX = centerX - offsetX;
				secondQuarter.Insert(0, RoundToPoint(leftX, upperY));
				double lowerY = step + centerY;
				lowerHalf.Add(RoundToPoint(leftX, lowerY));
				fourthQuarter.Insert(0, RoundToPoint(rightX, lowerY));
			}
			points.Add(RoundToPoint(centerX, centerY - radiusY));
			lowerHalf.Add(RoundToPoint(centerX, centerY + radiusY));
		}
		// Joining order matters: upper-right, lower-right reversed, lower half right to left and
		// up, then upper-left reversed back toward the top.
		points.AddRange(secondQuarter);
		points.AddRange(lowerHalf);
		points.AddRange(fourthQuarter);
		return points;
	}

	/// <summary>
	/// Rounds halves away from zero by working on the magnitude. Example: -2.5 becomes sign -1 and
	/// magnitude 3.0, floored to 3, giving -3. 2.4 becomes 2.9, floored to 2. Zero has sign 0 and
	/// returns 0.
	/// </summary>
	internal static int RoundAwayFromZero(double value)
	{
		int sign = Math.Sign(value);
		value = Math.Abs(value) + 0.5;
		return (int)(Math.Floor(value) * sign);
	}

	/// <summary>
	/// Straddle test run twice. For each segment, the products of its direction with the vectors to
	/// the other segment's two endpoints must have a negative inner product, which means the other
	/// segment's ends lie on opposite sides. The comparison is strict, so touching endpoints or
	/// collinear overlap return false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SegmentsIntersect(Vector3D p1, Vector3D p2, Vector3D q1, Vector3D q2)
	{
		return Vector3D.InnerProduct((p2 - p1) * (q1 - p1), (p2 - p1) * (q2 - p1)) < 0.0 && Vector3D.InnerProduct((q2 - q1) * (p1 - q1), (q2 - q1) * (p2 - q1)) < 0.0;
	}

	/// <summary>
	/// Splits work across threads only on machines with more than one processor, and only for
	/// images at least 480 rows tall.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool UseMultiThread(int imageHeight)
	{
		if (Environment.ProcessorCount == 1)
		{
			return false;
		}
		return imageHeight >= 480;
	}

	/// <summary>
	/// Maps a unit label to the enum after trimming, using exact, case-sensitive comparisons, so
	/// "MM" is not millimetres. Micrometres accept Greek mu plus ASCII m, plain "um", or mu plus a
	/// fullwidth m. Anything else starting with mu becomes um, and everything unrecognised becomes
	/// pixel. A null argument throws.
	/// </summary>
	internal static D3ViewerCalibrationUnit ParseCalibrationUnit(string strCalibrationUnit)
	{
		strCalibrationUnit = strCalibrationUnit.Trim();
		if (strCalibrationUnit.Equals("pixel"))
		{
			return D3ViewerCalibrationUnit.pixel;
		}
		if (strCalibrationUnit.Equals("nm"))
		{
			return D3ViewerCalibrationUnit.nm;
		}
		if (strCalibrationUnit.Equals("\u03bcm") || strCalibrationUnit.Equals("um") || strCalibrationUnit.Equals("\u03bcｍ"))
		{
			return D3ViewerCalibrationUnit.um;
		}
		if (strCalibrationUnit.Equals("mil"))
		{
			return D3ViewerCalibrationUnit.mil;
		}
		if (strCalibrationUnit.Equals("mm"))
		{
			return D3ViewerCalibrationUnit.mm;
		}
		if (strCalibrationUnit.Equals("cm"))
		{
			return D3ViewerCalibrationUnit.cm;
		}
		if (strCalibrationUnit.Equals("inch"))
		{
			return D3ViewerCalibrationUnit.inch;
		}
		if (strCalibrationUnit.Equals("\u03bcin") || strCalibrationUnit.Equals("u.in"))
		{
			return D3ViewerCalibrationUnit.uinch;
		}
		return (strCalibrationUnit.IndexOf("\u03bc") == 0) ? D3ViewerCalibrationUnit.um : D3ViewerCalibrationUnit.pixel;
	}

	/// <summary>
	/// Produces labels that ParseCalibrationUnit maps back to the same unit. An unlisted enum value
	/// gives an empty string, which parses back as pixel.
	/// </summary>
	internal static string CalibrationUnitToString(D3ViewerCalibrationUnit calibrationUnit)
	{
		string result = "";
		switch (calibrationUnit)
		{
		case D3ViewerCalibrationUnit.pixel:
			result = "pixel";
			break;
		case D3ViewerCalibrationUnit.nm:
			result = "nm";
			break;
		case D3ViewerCalibrationUnit.uinch:
			result = "\u03bcin";
			break;
		case D3ViewerCalibrationUnit.um:
			result = "\u03bcm";
			break;
		case D3ViewerCalibrationUnit.mil:
			result = "mil";
			break;
		case D3ViewerCalibrationUnit.mm:
			result = "mm";
			break;
		case D3ViewerCalibrationUnit.cm:
			result = "cm";
			break;
		case D3ViewerCalibrationUnit.inch:
			result = "inch";
			break;
		}
		return result;
	}

	/// <summary>
	/// Scales a value in the given unit to nanometres by a fixed factor. Example: 2 mm gives
	/// 2,000,000 and 3 mil gives 76,200. pixel uses the same factor as um. Unlisted units are
	/// returned unchanged.
	/// </summary>
	internal static double ToNanometers(double value, D3ViewerCalibrationUnit unit)
	{
		switch (unit)
		{
		case D3ViewerCalibrationUnit.pixel:
		case D3ViewerCalibrationUnit.um:
			return value * 1000.0;
		case D3ViewerCalibrationUnit.nm:
			return value;
		case D3ViewerCalibrationUnit.uinch:
			return value * 25.4;
		case D3ViewerCalibrationUnit.mil:
			return value * 25400.0;
		case D3ViewerCalibrationUnit.mm:
			return value * 1000000.0;
		case D3ViewerCalibrationUnit.cm:
			return value * 10000000.0;
		case D3ViewerCalibrationUnit.inch:
			return value * 25400000.0;
		default:
			return value;
		}
	}

	/// <summary>
	/// Thin wrapper over the ANSI GDI call; the return value is nonzero on success, and the
	/// structure is filled through lptm.
	/// </summary>
	internal static unsafe int GetTextMetrics(HDC__* hdc, tagTEXTMETRICA* lptm)
	{
		return GetTextMetricsA(hdc, lptm);
	}

	/// <summary>
	/// Largest sample value for each bit depth, 2^n - 1: 255, 1023, 4095 or 65535. Complex reports
	/// 255. Any unlisted type, including RGBA32 and NotImage, falls back to 65535.
	/// </summary>
	internal static int GetMaxPixelValue(ImageTypes imageType)
	{
		switch (imageType)
		{
		case ImageTypes.Gray8:
		case ImageTypes.RGB8:
		case ImageTypes.RGB24:
			return 255;
		case ImageTypes.Gray10:
		case ImageTypes.RGB30:
		case ImageTypes.Index10:
			return 1023;
		case ImageTypes.Gray12:
		case ImageTypes.RGB36:
		case ImageTypes.Index12:
			return 4095;
		case ImageTypes.Gray16:
		case ImageTypes.RGB48:
		case ImageTypes.Index16:
			return 65535;
		case ImageTypes.Complex:
			return 255;
		default:
			return 65535;
		}
	}

	/// <summary>
	/// Only type codes 0, 1, 3 and 4 are passed on to AllocDIB; any other code returns a null
	/// handle without allocating.
	/// </summary>
	internal static unsafe HDIB__* NewDIB(int width, int height, int type)
	{
		switch (type)
		{
		case 0:
		case 1:
		case 3:
		case 4:
			return AllocDIB(width, height, type);
		}
		return null;
	}

	/// <summary>
	/// The DIB handle is global memory. It is locked to reach its BITMAPINFO, the palette is
	/// written, and the handle is unlocked again so the lock count stays balanced. It returns 1
	/// whatever the inner call did.
	/// </summary>
	internal static unsafe int SetDIBPalette(HDIB__* hDIB, tagRGBQUAD* rgbQuad)
	{
		SetDIBPalette((tagBITMAPINFO*)GlobalLock((void*)hDIB), rgbQuad);
		GlobalUnlock((void*)hDIB);
		return 1;
	}

	/// <summary>
	/// A first DWORD of 40 is the size of a BITMAPINFOHEADER, whose palette entries are 4-byte
	/// RGBQUADs. Otherwise the header is treated as the older core form with 3-byte RGBTRIPLE
	/// entries. The byte count is truncated to ushort.
	/// </summary>
	internal static unsafe ushort PaletteSize(sbyte* lpbi)
	{
		if (*(int*)lpbi == 40)
		{
			return (ushort)(DIBNumColors(lpbi) * 4u);
		}
		return (ushort)(DIBNumColors(lpbi) * 3u);
	}

	internal static void Monitor(List<MemoryBlock> _allocations, ulong _maxSize)
	{
	}

	/// <summary>
	/// Same forwarding as the byte-array overload, for int arrays.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateInBlocks(BlockIntArray* b, int dataCount)
	{
		return AllocateInBlocks(b, dataCount, 1048576);
	}

	/// <summary>
	/// Label for each VSI unit. Micrometres use the ASCII "um", which ParseCalibrationUnit also
	/// accepts. Unlisted values default to "mm".
	/// </summary>
	internal static string VsiUnitToString(VsiCalibrationUnit unit)
	{
		switch (unit)
		{
		case VsiCalibrationUnit.Pixel:
			return "pixel";
		case VsiCalibrationUnit.Nanometer:
			return "nm";
		case VsiCalibrationUnit.UMicron:
			return "um";
		case VsiCalibrationUnit.Millimeter:
			return "mm";
		case VsiCalibrationUnit.Centimeter:
			return "cm";
		case VsiCalibrationUnit.Mil:
			return "mil;";
		case VsiCalibrationUnit.MicroInch:
			return "u.in;";
		default:
			return "mm";
		}
	}

	/// <summary>
	/// Same forwarding as the byte-array overload, for float arrays.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateInBlocks(BlockFloatArray* b, int dataCount)
	{
		return AllocateInBlocks(b, dataCount, 1048576);
	}

	/// <summary>
	/// Returns the address already held in DibBits as a byte pointer; no pixel data is copied.
	/// </summary>
	internal static unsafe byte* GetDibBits(Dib pDib)
	{
		IntPtr dibBits = pDib.DibBits;
		return (byte*)dibBits.ToPointer();
	}

	/// <summary>
	/// Sort delegate for CreateSlicerSquares that orders perpendicular slicers by where they cross
	/// the base line, ascending.
	/// </summary>
	internal static int CompareByIntersectionRatio(OrthgonalSlicerXY x, OrthgonalSlicerXY y)
	{
		double ratio = x.IntersectionRatio;
		return ratio.CompareTo(y.IntersectionRatio);
	}

	/// <summary>
	/// Sort delegate that orders horizontal cutters from lowest to highest Z.
	/// </summary>
	internal static int CompareByZ(OrthgonalCutter x, OrthgonalCutter y)
	{
		double z = x.Z;
		return z.CompareTo(y.Z);
	}

	/// <summary>
	/// Orders squares by their ZDepth entries, compared one by one, with y compared against x so
	/// that larger depths sort first. The first differing entry decides, and full ties fall back to
	/// ascending SlicerId. The loop runs over x's depth count, so y needs at least as many entries.
	/// </summary>
	internal static int CompareByDepth(D3Square x, D3Square y)
	{
		for (int index = 0; index < x.ZDepth.Length; index++)
		{
			int result = y.ZDepth[index].CompareTo(x.ZDepth[index]);
			if (result != 0)
			{
				return result;
			}
		}
		return x.SlicerId.CompareTo(y.SlicerId);
	}

	/// <summary>
	/// Builds every quad drawn for a base slicer line, its perpendicular slicers and its horizontal
	/// cutters. Perpendicular segments of orthgonalLength are centred where each slicer crosses the
	/// base line. Extra segments close the ends at the base start and end. Each span between
	/// neighbouring segments gives two horizontal quads per cutter, and vertical walls are built
	/// for each slicer and for the base line, split at every cutter height. SlicerId increases per
	/// cutter, per slicer and per base span.
	/// </summary>
	internal static List<D3Square> CreateSlicerSquares(IRenderer renderer, SlicerXY baseSlicer, int orthgonalLength, List<OrthgonalSlicerXY> orthgonalSlicers, List<OrthgonalCutter> orthgonalCutters)
	{
		// Converts a model XY point with Z at 0 and then replaces Z with height. The heights are
		// already D3 values, taken from StartBottom3D, StartTop3D and ModelToD3 results, so they
		// must not be converted a second time.
		Point3D ToD3(PointD modelPoint, double height)
		{
			Point3D d3Point = renderer.ModelToD3(new Point3D(modelPoint.X, modelPoint.Y, 0.0), false, false);
			d3Point.Z = height;
			return d3Point;
		}

		Point start = baseSlicer.Start;
		Point end = baseSlicer.End;
		double deltaX = end.X - start.X;
		double deltaY = end.Y - start.Y;
		double angle = double.NaN;
		// An angle is computed only when the line is not horizontal and pointing toward positive
		// X. For such a line, or when start equals end, angle stays NaN and nothing is rotated.
		// Example: start (0,0), end (0,10) gives pi/2, turning the vertical segments horizontal so
		// they stay perpendicular to the base line.
		if (start.Y != end.Y || end.X < start.X)
		{
			angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
		}
		bool rotate = !double.IsNaN(angle);
		// The division is on integers before conversion, so an odd length such as 7 gives a
		// half-length of 3.0.
		double halfLength = orthgonalLength / 2;

		// Sorts a copy, so the caller's list keeps its order.
		List<OrthgonalSlicerXY> slicers = new List<OrthgonalSlicerXY>(orthgonalSlicers);
		slicers.Sort(CompareByIntersectionRatio);
		List<OrthgonalSlicerXYSegment> segments = new List<OrthgonalSlicerXYSegment>();
		foreach (OrthgonalSlicerXY slicer in slicers)
		{
			double ratio = slicer.IntersectionRatio;
			// Linear position along the base line. Example: ratio 0.25 on (0,0) to (8,4) gives
			// (2,1). Ratios outside 0..1 land beyond the ends.
			double intersectX = start.X + ratio * deltaX;
			double intersectY = start.Y + ratio * deltaY;
			PointD intersect = new PointD(intersectX, intersectY);
			// Before rotation the segment is vertical, centred on the intersection and spanning
			// twice halfLength; rotating by the base angle keeps it perpendicular.
			LineRoiD slicerLine = new LineRoiD(intersectX, intersectY - halfLength, intersectX, halfLength + intersectY);
			if (rotate)
			{
				slicerLine.Rotate(intersect, angle);
			}
			segments.Add(new OrthgonalSlicerXYSegment
			{
				Slicer = slicer,
				Intersect = intersect,
				Segment = slicerLine
			});
		}

		// After sorting, this counts the slicers before the start (ratio below 0), which is where
		// a synthetic start segment belongs. A slicer exactly at 0 sets -1 so no start segment is
		// added. Example: ratios -0.2, 0.3, 1.0 give 1.
		int startIndex = 0;
		for (int index = 0; index < segments.Count; index++)
		{
			double ratio = segments[index].Slicer.IntersectionRatio;
			if (ratio == 0.0)
			{
				startIndex = -1;
				break;
			}
			if (ratio > 0.0)
			{
				break;
			}
			startIndex++;
		}

		// The same count from the other end for slicers past 1. A slicer exactly at 1 gives -1 and
		// suppresses the end segment; the example above gives -1.
		int endIndex = 0;
		for (int index = segments.Count - 1; index >= 0; index--)
		{
			double ratio = segments[index].Slicer.IntersectionRatio;
			if (ratio == 1.0)
			{
				endIndex = -1;
				break;
			}
			if (ratio < 1.0)
			{
				break;
			}
			endIndex++;
		}

		if (startIndex >= 0)
		{
			double startX = start.X;
			double startY = start.Y;
			PointD startPoint = new PointD(startX, startY);
			LineRoiD startLine = new LineRoiD(startX, startY - halfLength, startX, halfLength + startY);
			if (rotate)
			{
				startLine.Rotate(startPoint, angle);
			}
			// A null Slicer marks a synthetic boundary segment. It bounds quads but gets no walls
			// of its own.
			segments.Insert(startIndex, new OrthgonalSlicerXYSegment
			{
				Slicer = null,
				Intersect = startPoint,
				Segment = startLine
			});
		}
		if (endIndex >= 0)
		{
			double endX = end.X;
			double endY = end.Y;
			PointD endPoint = new PointD(endX, endY);
			LineRoiD endLine = new LineRoiD(endX, endY - halfLength, endX, halfLength + endY);
			if (rotate)
			{
				endLine.Rotate(endPoint, angle);
			}
			// Count already includes any inserted start segment, so Count - endIndex still places
			// the end segment just before the slicers with ratio above 1.
			segments.Insert(segments.Count - endIndex, new OrthgonalSlicerXYSegment
			{
				Slicer = null,
				Intersect = endPoint,
				Segment = endLine
			});
		}

		List<LineRoiD> baseLines = new List<LineRoiD>();
		List<PointD[]> quads = new List<PointD[]>();
		// Neighbouring pairs form spans. Pairs that begin before the start are skipped, and the
		// walk stops once the next segment lies past the end. Synthetic segments always pass.
		for (int index = 0; index < segments.Count - 1; index++)
		{
			OrthgonalSlicerXYSegment current = segments[index];
			if (current.Slicer != null && current.Slicer.IntersectionRatio < 0.0)
			{
				continue;
			}
			OrthgonalSlicerXYSegment next = segments[index + 1];
			if (next.Slicer != null && next.Slicer.IntersectionRatio > 1.0)
			{
				break;
			}
			// Two slicers at the same point would make a zero-length span, so that pair adds
			// nothing.
			if (!PointD.Equals(current.Intersect, next.Intersect))
			{
				baseLines.Add(new LineRoiD(current.Intersect, next.Intersect));
				// One quad lies on each side of the base line: toward the segments' Start ends and
				// toward their End ends.
				quads.Add(new PointD[4] { current.Intersect, current.Segment.Start, next.Segment.Start, next.Intersect });
				quads.Add(new PointD[4] { current.Intersect, current.Segment.End, next.Segment.End, next.Intersect });
			}
		}

		// Cutters are processed from low to high Z, so the levels collected below follow that
		// order.
		List<OrthgonalCutter> cutters = new List<OrthgonalCutter>(orthgonalCutters);
		cutters.Sort(CompareByZ);
		List<D3Square> squares = new List<D3Square>();
		// The base slicer's own bottom and top in D3 space bound every wall.
		double bottom = baseSlicer.StartBottom3D.Z;
		double top = baseSlicer.StartTop3D.Z;
		List<double> levels = new List<double>();
		int slicerId = 0;
		foreach (OrthgonalCutter cutter in cutters)
		{
			foreach (PointD[] quad in quads)
			{
				D3Square square = new D3Square
				{
					SlicerId = slicerId,
					Color = cutter.Color,
					Alpha = cutter.Alpha
				};
				for (int vertex = 0; vertex < quad.Length; vertex++)
				{
					square.Verteces[vertex] = renderer.ModelToD3(new Point3D(quad[vertex].X, quad[vertex].Y, cutter.Z), false, false);
				}
				squares.Add(square);
			}
			// Takes the D3 height of this cutter's plane from the first vertex of its last quad,
			// so at least one quad must exist for the first cutter. Only heights strictly between
			// bottom and top become split levels.
			double level = squares[squares.Count - 1].Verteces[0].Z;
			if (level > bottom && level < top)
			{
				levels.Add(level);
			}
			slicerId++;
		}
		// Bracketing with bottom and top turns N inner levels into N+1 wall bands. Example: bottom
		// 0, top 10, cutters at 3 and 7 give levels 0, 3, 7, 10 and three bands.
		levels.Insert(0, bottom);
		levels.Add(top);

		// Walls are built only for real slicers; synthetic boundary segments are skipped.
		foreach (OrthgonalSlicerXYSegment current in segments)
		{
			if (current.Slicer == null)
			{
				continue;
			}
			for (int level = 0; level < levels.Count - 1; level++)
			{
				double lower = levels[level];
				double upper = levels[level + 1];
				// The guide is attached only to the topmost band, so it is drawn once along the
				// top edge of each wall.
				bool drawGuide = current.Slicer.DrawGuide && level + 1 == levels.Count - 1;
				D3Square startWall = new D3Square
				{
					SlicerId = slicerId,
					Color = current.Slicer.Color,
					Alpha = current.Slicer.Alpha
				};
				// Vertices go around the rectangle: intersection low, intersection high, outer end
				// high, outer end low.
				startWall.Verteces[0] = ToD3(current.Intersect, lower);
				startWall.Verteces[1] = ToD3(current.Intersect, upper);
				startWall.Verteces[2] = ToD3(current.Segment.Start, upper);
				startWall.Verteces[3] = ToD3(current.Segment.Start, lower);
				if (drawGuide)
				{
					// Guide line along the top edge, from the base line out to the segment's end.
					startWall.Guide = new Point3D[2] { startWall.Verteces[1], startWall.Verteces[2] };
					startWall.GuideColor = current.Slicer.GuideColor;
					startWall.GuideWidth = current.Slicer.GuideWidth;
				}
				squares.Add(startWall);
				D3Square endWall = new D3Square
				{
					SlicerId = slicerId,
					Color = current.Slicer.Color,
					Alpha = current.Slicer.Alpha
				};
				endWall.Verteces[0] = ToD3(current.Intersect, lower);
				endWall.Verteces[1] = ToD3(current.Intersect, upper);
				endWall.Verteces[2] = ToD3(current.Segment.End, upper);
				endWall.Verteces[3] = ToD3(current.Segment.End, lower);
				if (drawGuide)
				{
					endWall.Guide = new Point3D[2] { endWall.Verteces[1], endWall.Verteces[2] };
					endWall.GuideColor = current.Slicer.GuideColor;
					endWall.GuideWidth = current.Slicer.GuideWidth;
				}
				squares.Add(endWall);
			}
			slicerId++;
		}

		// One wall per base span, split into the same bands as the slicer walls and carrying the
		// base slicer's colour and guide settings.
		foreach (LineRoiD baseLine in baseLines)
		{
			for (int level = 0; level < levels.Count - 1; level++)
			{
				double lower = levels[level];
				double upper = levels[level + 1];
				bool drawGuide = baseSlicer.DrawGuide && level + 1 == levels.Count - 1;
				D3Square wall = new D3Square
				{
					SlicerId = slicerId,
					Color = baseSlicer.Color,
					Alpha = baseSlicer.Alpha
				};
				wall.Verteces[0] = ToD3(baseLine.Start, lower);
				wall.Verteces[1] = ToD3(baseLine.Start, upper);
				wall.Verteces[2] = ToD3(baseLine.End, upper);
				wall.Verteces[3] = ToD3(baseLine.End, lower);
				if (drawGuide)
				{
					wall.Guide = new Point3D[2] { wall.Verteces[1], wall.Verteces[2] };
					wall.GuideColor = baseSlicer.GuideColor;
					wall.GuideWidth = baseSlicer.GuideWidth;
				}
				squares.Add(wall);
			}
			slicerId++;
		}
		return squares;
	}

	/// <summary>
	/// Same rule as UseMultiThread: more than one processor and at least 480 rows.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool UseMultiThreadRendering(int imageHeight)
	{
		if (Environment.ProcessorCount == 1)
		{
			return false;
		}
		return imageHeight >= 480;
	}

	/// <summary>
	/// Reads a null-terminated UTF-16 string from native memory; a null pointer gives a null
	/// string.
	/// </summary>
	internal static unsafe string ToUnitString(char* pstr)
	{
		return Marshal.PtrToStringUni(new IntPtr(pstr));
	}

	/// <summary>
	/// Picks the power of two nearest to imageSize, capped at maxSize; on a tie the larger one
	/// wins. Example with maxSize 1024: 100 lies between 64 and 128 at distances 36 and 28, so it
	/// gives 128. 96 is 32 from both, so it also gives 128. Sizes of 1 or less give 1.
	/// </summary>
	internal static int FitToPowerOfTwo(int imageSize, int maxSize)
	{
		if (imageSize >= maxSize)
		{
			return maxSize;
		}
		int previous = 1;
		int current = 2;
		while (current != imageSize)
		{
			if (current > imageSize)
			{
				return (Math.Abs(previous - imageSize) < Math.Abs(current - imageSize)) ? previous : current;
			}
			previous = current;
			if (current == maxSize)
			{
				return maxSize;
			}
			current *= 2;
		}
		return current;
	}

	/// <summary>
	/// Maps bits per pixel to an image type. For 8, 10, 12 and 16 bits, photometric value 3 selects
	/// RGB8 or the Index variant instead of gray. Deeper depths ignore the photometric value, and
	/// any unlisted depth gives NotImage.
	/// </summary>
	internal static ImageTypes GetImageType(ushort nBitPerPixel, ushort nPhotometric)
	{
		ImageTypes result = ImageTypes.NotImage;
		switch (nBitPerPixel)
		{
		case 8:
			result = ImageTypes.Gray8;
			if (nPhotometric == 3)
			{
				result = ImageTypes.RGB8;
			}
			break;
		case 10:
			result = ImageTypes.Gray10;
			if (nPhotometric == 3)
			{
				result = ImageTypes.Index10;
			}
			break;
		case 12:
			result = ImageTypes.Gray12;
			if (nPhotometric == 3)
			{
				result = ImageTypes.Index12;
			}
			break;
		case 16:
			result = ImageTypes.Gray16;
			if (nPhotometric == 3)
			{
				result = ImageTypes.Index16;
			}
			break;
		case 24:
			result = ImageTypes.RGB24;
			break;
		case 30:
			result = ImageTypes.RGB30;
			break;
		case 32:
			result = ImageTypes.RGBA32;
			break;
		case 36:
			result = ImageTypes.RGB36;
			break;
		case 48:
			result = ImageTypes.RGB48;
			break;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateInBlocks(BlockUshortArray* b, int dataCount)
	{
		return AllocateInBlocks(b, dataCount, 1048576);
	}

	/// <summary>
	/// Reads the payload of a file laid out as a 3-byte prefix, a 4-byte header size in the
	/// platform's byte order, the header, and then the data. Example: a header size of 100 puts the
	/// data at byte 107. A short read returns null, and a file shorter than that offset makes the
	/// array size negative, so the allocation throws.
	/// </summary>
	internal static byte[] ReadFileData(string strFileName)
	{
		using (FileStream fileStream = File.Open(strFileName, FileMode.Open, FileAccess.Read))
		{
			fileStream.Seek(3L, SeekOrigin.Begin);
			byte[] sizeBytes = new byte[4];
			if (fileStream.Read(sizeBytes, 0, sizeBytes.Length) < sizeBytes.Length)
			{
				return null;
			}
			uint headerSize = BitConverter.ToUInt32(sizeBytes, 0);
			long length = fileStream.Length;
			long dataOffset = headerSize + 7L;
			fileStream.Seek(dataOffset, SeekOrigin.Begin);
			byte[] data = new byte[(int)(length - dataOffset)];
			if (fileStream.Read(data, 0, data.Length) < data.Length)
			{
				return null;
			}
			return data;
		}
	}

	/// <summary>
	/// Native entry points follow, with unnamed parameters in the C API's order. Callers must pass
	/// values and pointers exactly as that API expects. The OpenGL calls act on whichever rendering
	/// context wglMakeCurrent made current on the calling thread. glPushMatrix and glPopMatrix must
	/// stay balanced on the active matrix stack.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glPopMatrix();

	/// <summary>
	/// Projects object coordinates to window coordinates using the model-view matrix, projection
	/// matrix and viewport passed in, writing the result through the last three pointers. It
	/// returns nonzero on success.
	/// </summary>
	[DllImport("glu32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int gluProject(double p0, double p1, double p2, double* p3, double* p4, int* p5, double* p6, double* p7, double* p8);

	/// <summary>
	/// Fetches matrices such as the model-view or projection matrix into 16 doubles, column-major,
	/// for use with gluProject or gluUnProject.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glGetDoublev(uint p0, double* p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glGetIntegerv(uint p0, int* p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glMultMatrixd(double* p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glLoadIdentity();

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glPushMatrix();

	/// <summary>
	/// Reads an INI value into the caller's buffer and returns the number of characters copied,
	/// excluding the terminator.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static uint GetPrivateProfileStringW(char* p0, char* p1, char* p2, char* p3, uint p4, char* p5);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int CloseHandle(void* p0);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

	/// <summary>
	/// Returns INVALID_HANDLE_VALUE on failure rather than null. A successful handle must be closed
	/// with CloseHandle.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* GlobalFree(void* p0);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int GlobalUnlock(void* p0);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* GlobalLock(void* p0);

	/// <summary>
	/// Global memory follows a fixed order: GlobalAlloc, GlobalLock to obtain a pointer,
	/// GlobalUnlock when done, then GlobalFree.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* GlobalAlloc(uint p0, ulong p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glEnd();

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glMaterialfv(uint p0, uint p1, float* p2);

	/// <summary>
	/// glBegin and glEnd bracket vertex submission; only vertex, colour, normal, texture-coordinate
	/// and material calls are valid between them.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glBegin(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glScaled(double p0, double p1, double p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glPolygonMode(uint p0, uint p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glEnable(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDisable(uint p0);

	[DllImport("glu32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int gluUnProject(double p0, double p1, double p2, double* p3, double* p4, int* p5, double* p6, double* p7, double* p8);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glVertex3d(double p0, double p1, double p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glBlendFunc(uint p0, uint p1);

	/// <summary>
	/// Passing 0 stops depth-buffer writes while depth testing continues; this is commonly used
	/// while drawing translucent quads.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDepthMask(byte p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glCallList(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glRasterPos3d(double p0, double p1, double p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glLineWidth(float p0);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int DeleteObject(void* p0);

	/// <summary>
	/// SelectObject returns the previously selected object, which must be selected back before the
	/// new one is deleted with DeleteObject.
	/// </summary>
	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* SelectObject(HDC__* p0, void* p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glDrawPixels(int p0, int p1, uint p2, uint p3, void* p4);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glColor4d(double p0, double p1, double p2, double p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glNormal3d(double p0, double p1, double p2);

	/// <summary>
	/// A DC from GetDC must be released with ReleaseDC on the same window; a DC from
	/// CreateCompatibleDC is freed with DeleteDC instead.
	/// </summary>
	[DllImport("user32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int ReleaseDC(HWND__* p0, HDC__* p1);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int DeleteDC(HDC__* p0);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HBITMAP__* CreateCompatibleBitmap(HDC__* p0, int p1, int p2);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HDC__* CreateCompatibleDC(HDC__* p0);

	[DllImport("user32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HDC__* GetDC(HWND__* p0);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* LocalFree(void* p0);

	/// <summary>
	/// glReadPixels copies from the buffer chosen by glReadBuffer into caller memory, which must be
	/// large enough for the width, height, format and type passed.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glReadPixels(int p0, int p1, int p2, int p3, uint p4, uint p5, void* p6);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glReadBuffer(uint p0);

	/// <summary>
	/// Memory from LocalAlloc is returned with LocalFree.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* LocalAlloc(uint p0, ulong p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glColor3ub(byte p0, byte p1, byte p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glColor3d(double p0, double p1, double p2);

	/// <summary>
	/// Presents the back buffer of a double-buffered pixel format.
	/// </summary>
	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int SwapBuffers(HDC__* p0);

	/// <summary>
	/// With a null buffer and zero size, this returns the buffer size the glyph outline needs, so
	/// it is usually called twice.
	/// </summary>
	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static uint GetGlyphOutlineA(HDC__* p0, uint p1, uint p2, _GLYPHMETRICS* p3, uint p4, void* p5, _MAT2* p6);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int GetTextExtentPoint32A(HDC__* p0, sbyte* p1, int p2, tagSIZE* p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glFlush();

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glColorMaterial(uint p0, uint p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDepthFunc(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glClearDepth(double p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glClear(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glClearColor(float p0, float p1, float p2, float p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glLightfv(uint p0, uint p1, float* p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glOrtho(double p0, double p1, double p2, double p3, double p4, double p5);

	[DllImport("glu32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void gluPerspective(double p0, double p1, double p2, double p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glMatrixMode(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glViewport(int p0, int p1, int p2, int p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDeleteLists(uint p0, int p1);

	/// <summary>
	/// Builds one display list per glyph starting at the given list base; glCallList draws a list,
	/// and glDeleteLists releases the range.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int wglUseFontBitmapsW(HDC__* p0, uint p1, uint p2, uint p3);

	/// <summary>
	/// Context setup has a fixed order: ChoosePixelFormat, then SetPixelFormat on the DC, then
	/// wglCreateContext, then wglMakeCurrent. wglDeleteContext is the matching release.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HGLRC__* wglCreateContext(HDC__* p0);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int SetPixelFormat(HDC__* p0, int p1, tagPIXELFORMATDESCRIPTOR* p2);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int ChoosePixelFormat(HDC__* p0, tagPIXELFORMATDESCRIPTOR* p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int wglDeleteContext(HGLRC__* p0);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void Sleep(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int wglMakeCurrent(HDC__* p0, HGLRC__* p1);

	[DllImport("gdi32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int GetTextMetricsA(HDC__* p0, tagTEXTMETRICA* p1);

	/// <summary>
	/// Fills the memory status structure; its length field is expected to be set before the call.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void GlobalMemoryStatus(_MEMORYSTATUS* p0);

	/// <summary>
	/// Moves a Win32 file pointer. The optional third argument carries the high 32 bits of the
	/// distance for large files.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static uint SetFilePointer(void* p0, int p1, int* p2, uint p3);

	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int FreeLibrary(HINSTANCE__* p0);

	/// <summary>
	/// A module loaded with LoadLibraryA stays loaded until a matching FreeLibrary.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HINSTANCE__* LoadLibraryA(sbyte* p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glTexCoord2d(double p0, double p1);

	/// <summary>
	/// Textures follow glGenTextures, glBindTexture, glTexImage2D to allocate, glTexSubImage2D to
	/// update a region, and finally glDeleteTextures. The pixel layout comes from glPixelStorei
	/// alignment.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glTexSubImage2D(uint p0, int p1, int p2, int p3, int p4, int p5, uint p6, uint p7, void* p8);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glDeleteTextures(int p0, uint* p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glTexImage2D(uint p0, int p1, int p2, int p3, int p4, int p5, uint p6, uint p7, void* p8);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glTexEnvi(uint p0, uint p1, int p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glTexParameteri(uint p0, uint p1, int p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glPixelStorei(uint p0, int p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glBindTexture(uint p0, uint p1);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glGenTextures(int p0, uint* p1);

	/// <summary>
	/// libtiff handles come from TIFFOpenW and are released with TIFFClose. TIFFReadDirectory moves
	/// to the next image and returns 0 when none remain. Strip reads need a buffer of at least
	/// TIFFStripSize bytes. These imports do not set SetLastError.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int TIFFReadEncodedStrip(tiff* p0, uint p1, void* p2, int p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static uint TIFFNumberOfStrips(tiff* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int TIFFStripSize(tiff* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void TIFFClose(tiff* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int TIFFReadDirectory(tiff* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static tiff* TIFFOpenW(char* p0, sbyte* p1);

	/// <summary>
	/// Vertex arrays follow glEnableClientState, the matching pointer calls, glDrawArrays, and then
	/// glDisableClientState. The arrays must stay in place until the draw call returns.
	/// </summary>
	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDisableClientState(uint p0);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glDrawArrays(uint p0, int p1, int p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glTexCoordPointer(int p0, uint p1, int p2, void* p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glColorPointer(int p0, uint p1, int p2, void* p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glNormalPointer(uint p0, int p1, void* p2);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void glVertexPointer(int p0, uint p1, int p2, void* p3);

	[DllImport("opengl32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void glEnableClientState(uint p0);

	/// <summary>
	/// Reads one decoded row into the buffer. The last argument selects the sample plane for planar
	/// images.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("libtiff.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int TIFFReadScanline(tiff* p0, void* p1, uint p2, ushort p3);

	/// <summary>
	/// Returns nonzero when the double is neither infinite nor NaN.
	/// </summary>
	[DllImport("msvcrt.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _finite(double p0);

	/// <summary>
	/// Strings from SysAllocStringLen are BSTRs and must be released with SysFreeString.
	/// </summary>
	[DllImport("oleaut32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void SysFreeString(char* p0);

	[DllImport("oleaut32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void VariantInit(tagVARIANT* p0);

	/// <summary>
	/// COM must be initialised on the calling thread before CoCreateInstance; the interface pointer
	/// comes back through the last argument.
	/// </summary>
	[DllImport("ole32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

	[DllImport("oleaut32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static char* SysAllocStringLen(char* p0, uint p1);

	/// <summary>
	/// Called with an output size of 0, this returns the number of wide characters needed, so a
	/// buffer can be sized before the real conversion.
	/// </summary>
	[DllImport("kernel32.dll", PreserveSig = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);
}
