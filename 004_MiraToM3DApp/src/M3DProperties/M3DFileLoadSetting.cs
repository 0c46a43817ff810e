using System;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// ファイル読み込み設定
	/// </summary>
	public class M3DFileLoadSetting : IFileLoadSetting
	{
		/// <summary>
		/// CSVファイル読み込み時の空データの値
		/// </summary>
		private  double csvFileEmptyValue = Double.NaN;

		/// <summary>
		/// Both inversion flags stay false, because nothing in this class assigns them.
		/// </summary>
		private bool csvFileInvertY = false;

		private bool csvFileInvertZ = false;

		/// <summary>
		/// csvファイル100%サイズ
		/// </summary>
		private int csvFileBasePixelSize = 4000;

		/// <summary>
		/// zrpファイルロードアプリケーション
		/// </summary>
		private string zrpFileLoadApplication;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public M3DFileLoadSetting()
		{

		}

		/// <summary>
		/// CSVファイル読み込み時の空データの値
		/// </summary>
		public double CsvFileEmptyValue
		{
			// NaN is the value given to empty cells read from a CSV file.
			get { return csvFileEmptyValue; }
		}
		/// <summary>
		/// csvファイルのY軸を反転する
		/// </summary>
		public bool CsvFileInvertY { get { return this.csvFileInvertY; } }
		public bool CsvFileInvertZ { get { return this.csvFileInvertZ; } }

		/// <summary>
		/// csvファイル100%サイズ
		/// </summary>
		public int CsvFileBasePixelSize
		{
			// A file of this many pixels counts as 100% size.
			get { return csvFileBasePixelSize; }
		}
		/// <summary>
		/// VKファイル読み込み許可
		/// </summary>
		public bool VKFileReadEnable
		{
			// False here, so M3DFileTypes keeps the VK types disabled.
			get { return false; }
		}
		/// <summary>
		/// ZRPファイル読み込み許可
		/// </summary>
		public bool ZrpFileReadEnable
		{
			get { return false; }
		}
		/// <summary>
		/// zrpファイルロードアプリケーション
		/// </summary>
		public string ZrpFileLoadApplication
		{
			// Never assigned in this class, so this is always null.
			get { return zrpFileLoadApplication; }
		}
		/// <summary>
		/// Olympus(包括+圧縮)ファイル読み込み許可
		/// </summary>
		public bool OlympusFileReadEnable
		{
			// False here, so M3DFileTypes keeps the OLS and LEXT types disabled.
			get { return false; }
		}
	}
}
