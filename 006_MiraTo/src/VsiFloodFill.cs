using System;
using System.Runtime.InteropServices;

namespace MiraTo
{
	/// <summary>
	/// VsiFloodFill3 の入力：始点 (X, Y) から Range 内の画素を Value で塗りつぶします。
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsiFloodFill3Parameter
	{
		public Int32 X;
		public Int32 Y;
		public VsRange Range;
		public Int32 Value;
	}

	/// <summary>
	/// VsiFloodFill3 の結果：塗りつぶした画素数と、その外接矩形
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsiFloodFillResult
	{
		public Int32 NumOfPixels;
		public VsRect Bounds;
	}
}
