/*
 * Holds the configuration the standard edition hands to the shared M3D code through IM3DConfig.
 * The constructor fixes almost everything. It stores the supplied 3D view, profile and file-load
 * settings. It creates the 2D view config, the Excel report config and the WinROOF path lookup,
 * and builds the measurement-mode list. Only the icon and the manual file name can be set
 * afterwards. Some properties are constants, such as D3TextureImageSize 0 and
 * LockDocumentDefaultUnit false, and D2ImageSize depends on process bitness.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.Transfer;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 標準版のコンフィグクラス
	/// </summary>
	internal sealed class M3DStandardConfig : IM3DConfig
	{
		/// <summary>
		/// アプリケーションバージョン情報クラスのインスタンス
		/// </summary>
		private readonly ApplicationVersionInfo applicationVersionInfo;

		/// <summary>
		/// アプリケーション固有の表題を表す文字列
		/// </summary>
		private string applicationTitle;

		/// <summary>
		/// アプリケーションアイコン
		/// </summary>
		private Icon applicationIcon;

		/// <summary>
		/// 取扱説明書ファイル名
		/// </summary>
		private string manualFileName;

		/// <summary>
		/// 測定モード（省略されていた場合はすべての測定モードを有効化する）
		/// </summary>
		private readonly D3MeasurementMode[] measurementMode;

		/// <summary>
		/// データ転送専用アプリケーションならtrue
		/// </summary>
		private readonly bool dataTransferOnly;

		/// <summary>
		/// プロフィール測定Configクラス
		/// </summary>
		private readonly IProfileConfig profileConfig;

		/// <summary>
		/// 3Dビュー用の各設定
		/// </summary>
		private readonly D3ViewConfig d3ViewConfig;

		/// <summary>
		/// 2Dビュー用の各設定
		/// </summary>
		private readonly D2ViewConfig d2ViewConfig;

		/// <summary>
		/// エクセルレポート用Configクラス
		/// </summary>
		private readonly IExcelReportConfig excelReportConfig;

		/// <summary>
		/// 転送アプリケーション使用ファイルクラスのインスタンス
		/// </summary>
		private readonly ITransferApplicationFiles transferApplicationFiles;

		/// <summary>
		/// 出力データ有効フラグ
		/// </summary>
		private readonly bool outputDataEnable;

		/// <summary>
		/// 標準版ファイル読み込み設定クラス
		/// </summary>
		private readonly IFileLoadSetting fileLoadSetting;

		/// <summary>
		/// 3D表示画面の操作設定クラス
		/// </summary>
		private readonly V2D3ViewerControlOperationSetting d3ViewerControlOperationSetting;

		/// <summary>
		/// 2D表示画面の操作設定クラス
		/// </summary>
		private readonly V2D3ViewerControlOperationSetting d2ViewerControlOperationSetting;

		// 主な機能 ：コンストラクタ
		// パラメータ：なし
		// 返り値   ：なし
		// 備考     ：なし
		////////////////////////////////////////
		public M3DStandardConfig(
			bool _browseOnly,
			bool _dataTransferOnly,
			bool _outputDataEnable,
			D3ViewConfig _d3ViewConfig,
			IProfileConfig _profileConfig,
			IFileLoadSetting _fileLoadSetting,
			string _applicationTitle,
			bool _winROOFisCloud)
		{
			d3ViewConfig = _d3ViewConfig;
			d2ViewConfig = new D2ViewConfig();
			profileConfig = _profileConfig;
			applicationVersionInfo = new ApplicationVersionInfo();

			dataTransferOnly = _dataTransferOnly;
			outputDataEnable = _outputDataEnable;

			applicationTitle = _applicationTitle;
			applicationVersionInfo.ApplicationName = applicationTitle;
			if (ApplicationInfo.IsOEM)
			{
				applicationVersionInfo.Copyright = null;
			}
			if (_browseOnly)
			{
				// Array elements start at their default value, so browse-only builds get one entry
				// holding the enum's zero value.
				measurementMode = new D3MeasurementMode[1];
			}
			else
			{
				// Enum.GetValues returns every defined D3MeasurementMode value, so all modes are
				// enabled.
				measurementMode = (D3MeasurementMode[])System.Enum.GetValues(typeof(D3MeasurementMode));
			}

			excelReportConfig = new M3DExcelReportConfig();
			// The cloud flag is passed on; it decides how DefaultD2MApplicationPath locates the
			// WinROOF executable.
			transferApplicationFiles = new M3DStandardTransferApplicationFiles( _winROOFisCloud );

			//キー操作
			d3ViewerControlOperationSetting = new V2D3ViewerControlOperationSetting();
			// The 3D and 2D viewers each get their own settings instance, both with
			// WheelZoomDirection true, so changing one does not affect the other.
			d3ViewerControlOperationSetting.WheelZoomDirection = true;
			d2ViewerControlOperationSetting = new V2D3ViewerControlOperationSetting();
			d2ViewerControlOperationSetting.WheelZoomDirection = true;
			fileLoadSetting = _fileLoadSetting;
		}

		/// <summary>
		/// 3Dビュー用の各設定
		/// </summary>
		public D3ViewConfig D3ViewConfig
		{
			get { return d3ViewConfig; }
		}

		/// <summary>
		/// 2Dビュー用の各設定
		/// </summary>
		public D2ViewConfig D2ViewConfig
		{
			get { return d2ViewConfig; }
		}

		/// <summary>
		/// 2D画像サイズ
		/// </summary>
		public Size D2ImageSize
		{
			get
			{
				// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so 64-bit gets
				// 4096x4096 and 32-bit gets 3000x3000.
				if (System.IntPtr.Size > 4)
				{
					return new Size(4096, 4096);
				}
				return new Size(3000, 3000);
			}
		}

		/// <summary>
		/// 3Dデータのテクスチャ保存サイズ(0を指定した時は解像度がテクスチャ保存サイズ)
		/// </summary>
		public int D3TextureImageSize
		{
			// Per the summary, 0 means the texture save size follows the resolution.
			get { return 0; }
		}

		/// <summary>
		/// ドキュメント単位を固定するフラグ
		/// </summary>
		public bool LockDocumentDefaultUnit
		{
			get
			{
				// Always false, so the document's default unit is never locked.
				return false;
			}
		}

		/// <summary>
		/// アプリケーションバージョン情報クラスのインスタンス
		/// </summary>
		public ApplicationVersionInfo ApplicationVersionInfo
		{
			get { return applicationVersionInfo; }
		}

		/// <summary>
		/// アプリケーション固有の表題を表す文字列
		/// </summary>
		public string ApplicationTitle
		{
			get { return applicationTitle; }
		}

		/// <summary>
		/// アプリケーションアイコン
		/// </summary>
		public Icon ApplicationIcon
		{
			get { return applicationIcon; }
			set { applicationIcon = value; }
		}

		/// <summary>
		/// データ転送専用アプリケーションならtrue
		/// </summary>
		public bool DataTransferOnly
		{
			get { return dataTransferOnly; }
		}

		/// <summary>
		/// 測定モード（省略されていた場合はすべての測定モードを有効化する）
		/// </summary>
		public D3MeasurementMode[] MeasurementMode
		{
			get { return measurementMode; }
		}

		/// <summary>
		/// プロフィール測定Configクラス
		/// </summary>
		public IProfileConfig ProfileConfig
		{
			get { return profileConfig; }
		}

		/// <summary>
		/// エクセルレポート用Configクラス
		/// </summary>
		public IExcelReportConfig ExcelReportConfig
		{
			get { return excelReportConfig; }
		}

		/// <summary>
		/// 取扱説明書ファイル名
		/// </summary>
		public string ManualFileName
		{
			get { return manualFileName; }
			set { manualFileName = value; }
		}

		/// <summary> 
		/// 転送アプリケーション使用ファイルクラスのインスタンス
		/// </summary>
		public ITransferApplicationFiles TransferApplicationFiles
		{
			get { return transferApplicationFiles; }
		}

		/// <summary>
		/// 出力データ有効フラグ
		/// </summary>
		public bool OutputDataEnable
		{
			get { return outputDataEnable; }
		}

		/// <summary>
		/// 3D表示画面の操作設定クラス
		/// </summary>
		public V2D3ViewerControlOperationSetting D3ViewerControlOperationSetting
		{
			get { return d3ViewerControlOperationSetting; }
		}

		/// <summary>
		/// 2D表示画面の操作設定クラス
		/// </summary>
		public V2D3ViewerControlOperationSetting D2ViewerControlOperationSetting
		{
			get { return d2ViewerControlOperationSetting; }
		}

		/// <summary>
		/// 標準アプリケーションのファイル読み込みの設定クラス
		/// </summary>
		public IFileLoadSetting FileLoadSetting
		{
			get { return this.fileLoadSetting; }
		}
	}
}
