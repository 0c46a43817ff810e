namespace MiraTo.Imaging
{
	/// <summary>
	/// 画像ファイルの種類を表します。
	/// </summary>
	public enum VsiImageFileType
	{
		/// <summary>
		/// 不定
		/// </summary>
		Undefined = -1,

		/// <summary>
		/// VsiImageEng 専用ファイル（フォーマット無変換）
		/// </summary>
		Frn,

		/// <summary>
		/// 無圧縮 bmp
		/// </summary>
		Bitmap,

		/// <summary>
		/// jpeg
		/// </summary>
		Jpeg,

		/// <summary>
		/// ポータブルネットワークグラフィックス(*.png)
		/// </summary>
		Png,

		/// <summary>
		/// TIFF
		/// </summary>
		Tiff,

		/// <summary>
		/// ERGO専用フォーマット
		/// </summary>
		Ergo,

		/// <summary>
		/// TDV専用フォーマット
		/// </summary>
		Tdv,

		/// <summary>
		/// TDR専用フォーマット
		/// </summary>
		Tdr,

		/// <summary>
		/// OLSのレシピファイル (*.lext4000フォルダの中に保存されるファイル)
		/// </summary>
		Ols,

		/// <summary>
		/// OLS5000のレシピファイル (*.lext4000フォルダの中に保存されるファイル)
		/// </summary>
		Ols5000,

		/// <summary>
		/// VK-X100のレシピファイル (*.vk3)
		/// </summary>
		Vk3,

		/// <summary>
		/// VK-X200のレシピファイル (*.vk3)
		/// </summary>
		Vk4,

		/// <summary>
		/// 4000拡張子/*.lext4000フォルダの中に保存されるファイル[元の名称はレシピ]
		/// </summary>
		Lext4000,

	};
}
