namespace MiraTo.M3DApp.App.ProtectKey {
	/// <summary>
	/// ネットワークライセンスファイルの ProductID1 に書かれるプロダクトコード
	/// </summary>
	public enum JaldanixProductCode {
		/// <summary> WinROOFフリー (プロテクトキーのプロダクト番号と同じ値) </summary>
		WinROOFFreeVersion = 62,
	}
}
