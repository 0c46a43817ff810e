namespace MiraTo.D3Viewer.Core
{
    /// <summary>Tdvなどの２次元データを読み書きで使用する3Dファイル引数</summary>
    public interface ID3FileDataPersister
    {
        /// <summary>３次元ファイルを読み込み現行バージョンのオブジェクトを返す</summary>
        /// <param name="strFileName">ファイル名</param>
        /// <param name="parameter">画像サイズ情報</param>
        /// <returns>現在対応するバージョンのID3FileDataオブジェクト</returns>
        ID3FileData LoadD3FileData(string strFileName, ID3FileDataLoadParameter parameter);
    }
}
