using System.Drawing;
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common.Transfer;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// アプリケーション設定クラス
	/// </summary>
	/// <remarks>アプリケーションの仕様に合わせて新規作成してください。</remarks>
	internal class M3DConfig : IM3DConfig
	{
		/// <summary>
		/// アプリケーションのバージョン情報
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて削除してください。</remarks>
		private readonly ApplicationVersionInfo applicationVersionInfo;

		/// <summary>
		/// 測定モード
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly D3MeasurementMode[] measurementMode;

		/// <summary>
		/// プロファイル設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly IProfileConfig profileConfig;

		/// <summary>
		/// 3Dビュー設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly D3ViewConfig d3ViewConfig;

		/// <summary>
		/// 2Dビュー設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly D2ViewConfig d2ViewConfig;

		/// <summary>
		/// Excelレポート設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly IExcelReportConfig excelReportConfig;

		/// <summary>
		/// 図形データ表示設定(標準)
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly V2D3ViewerControlOperationSetting d3ViewerControlOperationSetting;

		/// <summary>
		/// 図形データ表示設定(2D表示用)
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly V2D3ViewerControlOperationSetting d2ViewerControlOperationSetting;

		/// <summary>
		/// ファイル読み込み設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		private readonly IFileLoadSetting fileLoadSetting;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public M3DConfig()
		{
			// インスタンス化
			// 3Dビュー設定
			d3ViewConfig = new D3ViewConfig();
			// 2Dビュー設定
			d2ViewConfig = new D2ViewConfig();
			// プロファイル設定
			profileConfig = new M3DProfileConfig();
			// アプリケーションのバージョン情報
			applicationVersionInfo = new ApplicationVersionInfo();
			// 測定モード
			measurementMode = (D3MeasurementMode[])Enum.GetValues(typeof(D3MeasurementMode));
			// Excelレポート設定
			excelReportConfig = new M3DExcelReportConfig();
			// 図形データ表示設定(標準)
			d3ViewerControlOperationSetting = new V2D3ViewerControlOperationSetting();
			// 図形データ表示設定(2D表示用)
			d2ViewerControlOperationSetting = new V2D3ViewerControlOperationSetting();
			// ファイル読み込み設定
			fileLoadSetting = new M3DFileLoadSetting();
		}

		/// <summary>
		/// ３Ｄビュー設定
		/// </summary>
		public D3ViewConfig D3ViewConfig
		{
			// The same instance is returned on every call, so callers share one view
			// configuration.
			get { return d3ViewConfig; }
		}

		/// <summary>
		/// ２Ｄビュー設定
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
			// A new Size is built on each call; the value is always 3000 by 3000.
			get { return new Size(3000, 3000); }
		}

		/// <summary>
		/// テクスチャ画像サイズ
		/// </summary>
		/// <value>0以下で未使用。</value>
		/// <remarks>アプリケーションの仕様に合わせて値を変更してください。</remarks>
		public Int32 D3TextureImageSize
		{
			// Zero means the texture image size is not used.
			get { return 0; }
		}

		/// <summary>
		/// ドキュメント単位を固定するかを取得
		/// </summary>
		public Boolean LockDocumentDefaultUnit
		{
			get { return false; }
		}

		/// <summary>
		/// ヘルプマニュアルファイル名
		/// </summary>
		public String ManualFileName
		{
			// Null means no help manual file is configured.
			get { return null; }
		}

		/// <summary>
		/// アプリケーションのバージョン情報
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて変更してください。</remarks>
		public ApplicationVersionInfo ApplicationVersionInfo
		{
			get { return applicationVersionInfo; }
		}

		/// <summary>
		/// アプリケーション名
		/// </summary>
		public String ApplicationTitle
		{
			get { return Application.ProductName; }
		}

		/// <summary>
		/// アプリケーションアイコン
		/// </summary>
		public Icon ApplicationIcon
		{
			get
			{
				// Null means no application icon is supplied here.
				return null;
			}
		}

		/// <summary>
		/// Always false here.
		/// </summary>
		public Boolean DataTransferOnly
		{
			get { return false; }
		}

		/// <summary>
		/// 測定モード
		/// </summary>
		public D3MeasurementMode[] MeasurementMode
		{
			// Holds every value of D3MeasurementMode, because the constructor fills it from
			// Enum.GetValues. The array is shared, so a caller that writes into it changes the
			// modes for everyone.
			get { return measurementMode; }
		}

		/// <summary>
		/// プロファイル設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて変更してください。</remarks>
		public IProfileConfig ProfileConfig
		{
			// The same M3DProfileConfig instance is returned on every call.
			get { return profileConfig; }
		}

		/// <summary>
		/// Excelレポート設定
		/// </summary>
		public IExcelReportConfig ExcelReportConfig
		{
			get { return excelReportConfig; }
		}

		/// <summary>
		/// 転送可能アプリケーションファイル
		/// </summary>
		/// <value>転送可能アプリケーションファイルが無い場合はnull</value>
		/// <remarks>転送時アプリケーションを起動しない場合はnullを指定してください。</remarks>
		public ITransferApplicationFiles TransferApplicationFiles
		{
			// Null means no application files are transferred and no application is started on
			// transfer.
			get { return null; }
		}

		/// <summary>
		/// データ出力可能
		/// </summary>
		/// <value>測定結果のデータ出力機能を持つ場合はtrue</value>
		/// <remarks>データ出力不能の場合はdataフォルダの転送をスキップする。</remarks>
		public Boolean OutputDataEnable
		{
			// True keeps the data folder in transfers; false would skip it.
			get { return true; }
		}

		/// <summary>
		/// 図形データ表示設定(標準)
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて変更してください。</remarks>
		public V2D3ViewerControlOperationSetting D3ViewerControlOperationSetting
		{
			// This instance and the 2D one are separate objects, so changing one does not affect
			// the other.
			get { return d3ViewerControlOperationSetting; }
		}

		/// <summary>
		/// 図形データ表示設定(2D表示用)
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて変更してください。</remarks>
		public V2D3ViewerControlOperationSetting D2ViewerControlOperationSetting
		{
			get { return d2ViewerControlOperationSetting; }
		}

		/// <summary>
		/// ファイル読み込み設定
		/// </summary>
		/// <remarks>アプリケーションの仕様に合わせて変更してください。</remarks>
		public IFileLoadSetting FileLoadSetting
		{
			// M3DFileTypes reads this from its static constructor to enable the VK, ZRP and
			// Olympus types.
			get { return fileLoadSetting; }
		}
	}
}
