using System.Runtime.InteropServices;
using System.Text;

namespace MiraTo.M3DApp.Win32API
{
	//------------------------------------------------------------
	/// <summary>
	/// kernel32 の iniファイル(プライベートプロファイル) API
	/// </summary>
	//------------------------------------------------------------
	public static class Kernel32
	{
		/// <summary>
		/// iniファイルから文字列を取得する。戻り値はバッファにコピーした文字数
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
			StringBuilder lpReturnedString, uint nSize, string lpFileName);

		/// <summary>
		/// iniファイルに文字列を書き込む
		/// </summary>
		[DllImport("kernel32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

		/// <summary>
		/// メモリブロックをコピーする (004 Edit のノイズカットが高さデータの複写に使う)
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		public static extern void CopyMemory(System.IntPtr dest, System.IntPtr src, int length);
	}
}
