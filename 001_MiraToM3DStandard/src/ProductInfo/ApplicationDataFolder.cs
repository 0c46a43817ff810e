namespace MiraTo.M3DStandard.ProductInfo
{
	/// <summary>
	/// ユーザーごとのアプリケーションデータのフォルダ (設定ファイル、オプションのデータの保存先)
	/// </summary>
	/// <remarks>
	/// Program sets it in its static constructor, before any setting is read; a free licence
	/// picks a folder of its own.
	/// </remarks>
	internal static class ApplicationDataFolder
	{
		/// <summary>
		/// フォルダのパス
		/// </summary>
		public static string Path { get; set; }
	}
}
