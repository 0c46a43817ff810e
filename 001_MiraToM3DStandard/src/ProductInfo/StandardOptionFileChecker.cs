namespace MiraTo.M3DStandard.ProductInfo
{
	// The option files (DPL layout, VK3 judgement, ScopemanView) would be found by file names that
	// the first commit does not hold; naming them here would amount to an unlock key, so no option
	// file is ever found and the file options stay off.

	/// <summary>
	/// オプションファイルの有無を調べます。
	/// </summary>
	internal static class StandardOptionFileChecker
	{
		/// <summary>
		/// 見つかったオプションファイルを返却します。
		/// </summary>
		public static StandardOptionFiles GetOptionFiles()
		{
			return StandardOptionFiles.None;
		}
	}
}
