namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
	/// <summary>
	/// 3D 簡易プロファイルラインでドラッグ中の対象
	/// </summary>
	public enum SimpleProfileLineMovingTarget
	{
		/// <summary>なし</summary>
		None,
		/// <summary>新規ラインの始点</summary>
		NewStart,
		/// <summary>新規ラインの終点</summary>
		NewEnd,
		/// <summary>始点</summary>
		Start,
		/// <summary>終点</summary>
		End,
		/// <summary>ライン全体</summary>
		Line
	}
}
