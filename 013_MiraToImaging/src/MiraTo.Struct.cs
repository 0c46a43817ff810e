/*
 * Declares packed, sequential structs whose fields lie in declaration order with no padding, so
 * they match fixed native layouts. They cover points, offsets, ranges, segments, bounds, circles,
 * polygons and an error code. Integer and real variants sit side by side.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo
{
	/// <summary>
	/// 整数座標の点（ネイティブの点構造体と同じ並び）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsPoint
	{
		/// <summary>
		/// Pack = 1 with sequential layout puts X then Y with no gap, so the struct can be passed
		/// to native calls as is.
		/// </summary>
		public Int32 X;
		public Int32 Y;

		public VsPoint(Int32 x, Int32 y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// 原点からの座標
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsOffset
	{
		public double X;
		public double Y;
	}

	/// <summary>
	/// 符号なし整数の範囲（下限、上限）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsURange
	{
		/// <summary>
		/// Nothing here checks that Lo is not above Hi.
		/// </summary>
		public UInt32 Lo;
		public UInt32 Hi;
	}

	/// <summary>
	/// 実数の範囲（下限、上限）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsRangeD
	{
		public double Lo;
		public double Hi;
	}

	/// <summary>
	/// 線分（整数座標）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsSegment
	{
		public VsPoint Point1;
		public VsPoint Point2;
	}

	/// <summary>
	/// 線分（実数座標）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsSegmentD
	{
		public VsPointD Point1;
		public VsPointD Point2;
	}

	/// <summary>
	/// 外接範囲（左上、右下を含む）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsBounds
	{
		/// <summary>
		/// Right and Bottom are inclusive, so they differ from the exclusive edges taken by GDI+
		/// Rectangle.FromLTRB.
		/// </summary>
		public Int32 Left;
		public Int32 Top;
		public Int32 Right;
		public Int32 Bottom;
	}

	/// <summary>
	/// 円（中心、半径）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsCircle
	{
		public VsPointD Center;
		/// <summary>
		/// Radius is in the same real-valued units as Center.
		/// </summary>
		public double Radius;
	}

	/// <summary>
	/// 多角形（整数座標の頂点配列）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public unsafe struct VsPolygon
	{
		/// <summary>
		/// Count is the number of vertices that Points addresses.
		/// </summary>
		public Int32 Count;
		/// <summary>
		/// A raw pointer into native memory, which makes the struct unsafe, so the vertices can
		/// only be read while that memory stays valid.
		/// </summary>
		public VsPoint* Points;
	}

	/// <summary>
	/// 多角形（実数座標の頂点配列）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public unsafe struct VsPolygonD
	{
		public Int32 Count;
		/// <summary>
		/// Same layout as VsPolygon, but each vertex pointed to is a real-valued point.
		/// </summary>
		public VsPointD* Points;
	}

	/// <summary>
	/// ネイティブ関数が失敗の詳細を書き込むエラー情報
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsError
	{
		/// <summary>
		/// エラーコード（0 はエラーなし）
		/// </summary>
		public Int32 Code;
	}
}
