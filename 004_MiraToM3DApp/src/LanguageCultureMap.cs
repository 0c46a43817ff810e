namespace MiraTo.M3DApp
{
	/// <summary>
	/// 画面言語と文化圏の対応付けを行う
	/// </summary>
	public class LanguageCultureMap
	{
		/// <summary>
		/// 新規インスタンスを生成する
		/// </summary>
		/// <param name="language">画面言語</param>
		/// <param name="cultureName">文化圏</param>
		public LanguageCultureMap(LanguageType language, string cultureName)
		{
			// Both values are fixed at construction; Languages matches entries by exact
			// CultureName string.
			Language = language;
			CultureName = cultureName;
		}

		/// <summary>
		/// 画面言語
		/// </summary>
		public LanguageType Language { get; }

		/// <summary>
		/// 文化圏
		/// </summary>
		public string CultureName { get; }
	}
}
