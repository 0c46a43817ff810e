using System;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// ID3FileDataPersister.LoadD3FileData に渡す読み込みパラメータです (形式ごとに実装します)。
	/// </summary>
	public interface ID3FileDataLoadParameter : IDisposable
	{
	}

	/// <summary>
	/// ファイル形式に依存するデータ (D3ViewerData.FormatDependentData) です。
	/// </summary>
	public interface IFormatDependentData : ICloneable, IDisposable
	{
	}
}
