using System;
using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Win32API
{
	//------------------------------------------------------------
	/// <summary>
	/// gdi32 の呼び出し
	/// </summary>
	//------------------------------------------------------------
	public static class Gdi32
	{
		/// <summary>
		/// デバイスの情報 (LOGPIXELSX など) を取得する
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
	}
}
