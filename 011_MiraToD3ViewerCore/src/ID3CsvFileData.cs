using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>Csvファイル形式情報</summary>
    public interface ID3CsvFileData : ID3FileData
    {
        /// <summary>キャリブレーションから画像サイズを計算する</summary>
        Size CalculateImageSize(double newCalib);

        /// <summary>Csvファイルを読み込んで求めたZデータからZキャリブレーションを返す</summary>
        double CalculateZCalibration(HeightDataEmptyValueMethod emptyValueMethod, double emptyManualValue);
    }
}
