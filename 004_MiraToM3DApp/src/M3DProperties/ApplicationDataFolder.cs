namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// ユーザーごとのアプリケーションデータのフォルダ (設定ファイル、ログ、オプションの保存先)
	/// </summary>
	/// <remarks>
	/// The program sets it once at start, before any setting is read.
	/// </remarks>
	public static class ApplicationDataFolder
	{
		/// <summary>
		/// フォルダのパス
		/// </summary>
		public static string Path { get; set; }
	}
}
