using System;
using System.Runtime.InteropServices;

namespace MiraTo.Win32
{
	//  =================================================================================
	/// <summary>
	/// windef.h の構造体
	/// </summary>
	public static class Windef
	{
		/// <summary>
		/// RECT：左上 (left, top) と右下 (right, bottom) の Int32 が4つ。right, bottom の画素は含みません。
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public Int32 left;
			public Int32 top;
			public Int32 right;
			public Int32 bottom;
		}
	}
}
