namespace MiraTo.M3DUI
{
	/// <summary>
	/// フォントの別名（表示名）とファミリー名の対応
	/// </summary>
	public class FontAlias
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="alias">表示名</param>
		/// <param name="familyName">フォントファミリー名</param>
		public FontAlias(string alias, string familyName)
		{
			Alias = alias;
			FamilyName = familyName;
		}

		/// <summary>
		/// 表示名
		/// </summary>
		public string Alias { get; }

		/// <summary>
		/// フォントファミリー名
		/// </summary>
		public string FamilyName { get; }

		/// <summary>
		/// 一覧には表示名を出す
		/// </summary>
		public override string ToString()
		{
			return Alias;
		}
	}
}
