namespace MiraTo.M3DApp.Profile.Extend
{
	/// <summary>
	/// 角度の表示形式 (設定画面の角度ラベル形式コンボの並び)
	/// </summary>
	public enum ValueDisplayType
	{
		/// <summary>度</summary>
		Degree,
		/// <summary>ラジアン</summary>
		Rad,
	}
}
