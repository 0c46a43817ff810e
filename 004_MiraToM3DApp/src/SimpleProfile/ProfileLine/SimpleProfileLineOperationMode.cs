namespace MiraTo.M3DApp.SimpleProfile.ProfileLine
{
	/// <summary>
	/// 簡易プロファイルライン操作の種類。2D/3D の操作は New/StartingPoint/EndPoint/Move で通知し、
	/// コントローラは Creating/Editing/Moving/Slicing で受けるので、同じ操作は同じ値を持つ。
	/// </summary>
	public enum SimpleProfileLineOperationMode
	{
		/// <summary>ライン作成</summary>
		Creating,
		/// <summary>端点の編集</summary>
		Editing,
		/// <summary>ライン全体の移動</summary>
		Moving,
		/// <summary>スライス</summary>
		Slicing,
		/// <summary>新規ライン (作成)</summary>
		New = Creating,
		/// <summary>始点の編集</summary>
		StartingPoint = Editing,
		/// <summary>終点の編集</summary>
		EndPoint = Editing,
		/// <summary>ライン全体の移動</summary>
		Move = Moving
	}
}
