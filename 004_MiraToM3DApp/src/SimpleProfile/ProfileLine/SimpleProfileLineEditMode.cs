namespace MiraTo.M3DApp.SimpleProfile.ProfileLine
{
	/// <summary>
	/// 簡易プロファイルラインの編集モード (SimpleProfileLineEditModeIndex の選択に対応)
	/// </summary>
	public enum SimpleProfileLineEditMode
	{
		/// <summary>自由移動</summary>
		Free,
		/// <summary>水平移動</summary>
		Horizontal,
		/// <summary>垂直移動</summary>
		Vertical
	}
}
