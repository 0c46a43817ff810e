using System;
using System.Runtime.InteropServices;

namespace MiraTo.Win32
{
	//  =================================================================================
	/// <summary>
	/// GDI の構造体
	/// </summary>
	public static class Gdi32
	{
		/// <summary>
		/// COLORREF（0x00BBGGRR）：Red, Green, Blue の順に1バイトずつ、最上位バイトは0の4バイト
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
		public struct COLORREF
		{
			public Byte Red;
			public Byte Green;
			public Byte Blue;
		}

		/// <summary>
		/// RGBQUAD：Blue, Green, Red, 予約の順に1バイトずつの4バイト
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
		public struct RGBQUAD
		{
			public Byte Blue;
			public Byte Green;
			public Byte Red;
		}
	}
}
