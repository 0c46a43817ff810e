/*
 * Declares user32 functions for finding the monitor under a point, getting and releasing a device
 * context, and setting and removing a named window property. A device context from GetDC is handed
 * back with ReleaseDC for the same window.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Win32API
{
	//------------------------------------------------------------
	/// <summary>
	/// user32 の呼び出し (モニター、デバイスコンテキスト、ウィンドウプロパティ)
	/// </summary>
	//------------------------------------------------------------
	public static class User32
	{
		/// <summary>
		/// Sequential layout with two 32-bit ints, x then y, matches the Win32 POINT that
		/// MonitorFromPoint takes by value.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// 指定した点を含むモニターのハンドルを返す
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromPoint(POINT pt, int dwFlags);

		/// <summary>
		/// ウィンドウ(IntPtr.Zero のとき画面全体)のデバイスコンテキストを取得する
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		/// <summary>
		/// GetDC で取得したデバイスコンテキストを解放する
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// ウィンドウにプロパティを設定する
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetProp(IntPtr hWnd, string lpString, IntPtr hData);

		/// <summary>
		/// ウィンドウからプロパティを削除する
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr RemoveProp(IntPtr hWnd, string lpString);
	}
}
