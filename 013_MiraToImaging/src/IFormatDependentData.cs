namespace MiraTo.Imaging
{
	/// <summary>
	/// 画像ファイル形式ごとの依存データを表します。
	/// </summary>
	/// <remarks>
	/// 各形式の依存データ（FrnDependentData、TiffFileDependentData など）が実装し、
	/// 永続化コンポーネントの読み込み／保存に渡されます。
	/// </remarks>
	public interface IFormatDependentData
	{
	}
}
