using System;
using System.Runtime.InteropServices;

namespace MiraTo
{
	/// <summary>
	/// 矩形（DorveTra.dll とやりとりする構造体）
	/// </summary>
	/// <remarks>
	/// Pack=1 で X, Y, Width, Height の順に Int32 が4つ並ぶ16バイトの構造です。
	/// Right, Bottom は右端・下端の次の画素（X + Width, Y + Height）です。
	/// </remarks>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsRect
	{
		public Int32 X;
		public Int32 Y;
		public Int32 Width;
		public Int32 Height;

		/// <summary>
		/// 右端の次の画素位置（X=600, Width=100 なら 700）
		/// </summary>
		public Int32 Right
		{
			get { return X + Width; }
		}

		/// <summary>
		/// 下端の次の画素位置
		/// </summary>
		public Int32 Bottom
		{
			get { return Y + Height; }
		}
	}

	/// <summary>
	/// 範囲（下限 Lo, 上限 Hi の Int32 が並ぶ8バイトの構造体）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsRange
	{
		public Int32 Lo;
		public Int32 Hi;

		public VsRange(Int32 lo, Int32 hi)
		{
			Lo = lo;
			Hi = hi;
		}
	}

	/// <summary>
	/// 実数座標（X, Y の double が並ぶ16バイトの構造体）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsPointD
	{
		public double X;
		public double Y;
	}

	/// <summary>
	/// 色（Blue, Green, Red, Reserved の順に1バイトずつ並ぶ、RGBQUAD と同じ4バイトの構造体）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsiColor
	{
		public Byte Blue;
		public Byte Green;
		public Byte Red;
		public Byte Reserved;
	}
}
