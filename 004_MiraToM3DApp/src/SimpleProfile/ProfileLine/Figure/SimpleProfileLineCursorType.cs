namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	/// <summary>
	/// 簡易プロファイルライン上のカーソルの種類
	/// </summary>
	public enum SimpleProfileLineCursorType
	{
		/// <summary>未定義</summary>
		Undefined,
		/// <summary>始点</summary>
		Start,
		/// <summary>終点</summary>
		End,
		/// <summary>固定</summary>
		Fixed,
		/// <summary>ガイド</summary>
		Guide,
		/// <summary>追加</summary>
		Additional
	}
}
