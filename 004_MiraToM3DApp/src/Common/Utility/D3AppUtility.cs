using System;

namespace MiraTo.M3DApp.Common.Utility
{
	/// <summary>
	/// 実行環境(OS)の情報
	/// </summary>
	public static class D3AppUtility
	{
		/// <summary>
		/// OS のバージョン "メジャー.マイナー" (例: "10.0")
		/// </summary>
		public static string OSVersion
		{
			get
			{
				var version = Environment.OSVersion.Version;
				return string.Format("{0}.{1}", version.Major, version.Minor);
			}
		}

		/// <summary>
		/// 64ビットOSかどうか
		/// </summary>
		public static bool Is64bitOS
		{
			get { return Environment.Is64BitOperatingSystem; }
		}
	}
}
