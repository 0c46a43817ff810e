/*
 * Implements IM3DInitializer for the standard edition as global setup plus factory methods.
 * Initialize passes the config to AppProperties, selects the XML settings wrapper type for
 * M3DSettings and registers the factory. The Create methods return this edition's concrete config,
 * factory, profile config and main controller. CreateD3ViewConfig reads the 3D maximum resolution
 * from the INI keys that match the process bitness, so M3DSettingsIni must already be initialized
 * for that override to apply.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// M3Dの初期化処理を行うクラス
	/// </summary> 
	sealed class M3DStandardInitializer : IM3DInitializer
	{
		//コンストラクタ(デフォルトコンストラクタ)------------------------
		/// <summary>
		/// 初期化処理クラスのデフォルトコンストラクタ
		/// </summary>
		public M3DStandardInitializer()
		{
			

		}

		//メソッド--------------------------------------------------------

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="m3dConfig">M3D設定情報</param>
		/// <param name="factory">M3Dファクトリ</param>
		public void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
		{
			AppProperties.Initialize(m3dConfig);

			// M3DSettings is given a type rather than an instance.
			M3DSettings.Initialize(typeof(SettingsWrapperXml));
			M3DFactory.Initialize(factory);
		}
		public IStandardMainController CreateMainController(CommandLineArgs _args,
			IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition,
			ID2ViewCondition _initD2ViewCondition, IAvailableModeChecker _avilableModeChecker)
		{
			return new StandardMainController(_args, _initDocViewCondition, _initD3ViewCondition,
				_initD2ViewCondition, _avilableModeChecker);
		}

		/// <summary>
		/// M3D設定情報のインスタンスを作成します。
		/// </summary>
		/// <param name="_browseOnly">描画のみのアプリケーションならtrue</param>
		/// <param name="_dataTransferOnly">データ転送のみのアプリケーションならture</param>
		/// <param name="_outputDataEnable">出力データ有効フラグ</param>
		/// <param name="_d3ViewConfig">D3ViewのConfigクラス</param>
		/// <param name="_profileConfig">プロフィール描画クラスのConfig クラス</param>
		/// <param name="_fileLoadSetting">標準アプリケーションのファイル読み込みの設定クラス</param>
		/// <param name="_applicationTitle">アプリケーション固有の表題の文字列</param>
		/// <param name="_winROOFisCloud">クラウド版WinROOFとの連携を行うか</param>
		public IM3DConfig CreateM3DConfig(bool _browseOnly,
			bool _dataTransferOnly, bool _outputDataEnable,
			D3ViewConfig _d3ViewConfig, IProfileConfig _profileConfig,
			IFileLoadSetting _fileLoadSetting,
			string _applicationTitle,
			bool _winROOFisCloud)
		{
			return new M3DStandardConfig(_browseOnly, _dataTransferOnly, _outputDataEnable,
				_d3ViewConfig, _profileConfig, _fileLoadSetting, _applicationTitle, _winROOFisCloud);
		}

		/// <summary>
		/// M3Dファクトリのインスタンスを作成します。
		/// </summary>
		public IM3DFactory CreateM3DFactory()
		{
			return new M3DStandardFactory();
		}

		/// <summary>
		/// プロフィール測定Configクラスのインスタンスを作成します。
		/// </summary>
		public IProfileConfig CreateProfileConfig()
		{
			return new M3DProfileConfig();
		}

		/// <summary>
		/// D3ViewConfigクラスのインスタンスを作成します。
		/// </summary>
		public D3ViewConfig CreateD3ViewConfig()
		{
			M3DStandardD3ViewConfig config = new M3DStandardD3ViewConfig();
			string x;
			string y;
			// 64-bit processes read the ResolutionX/Y keys; 32-bit processes read the (x86) keys.
			if (System.Environment.Is64BitProcess)
			{
				x = M3DSettingsIni.D3ViewResolutionX;
				y = M3DSettingsIni.D3ViewResolutionY;
			}
			else
			{
				x = M3DSettingsIni.D3ViewResolutionX_x86;
				y = M3DSettingsIni.D3ViewResolutionY_x86;
			}

			int valueX;
			int valueY;
			// Both values must parse. If either is missing or non-numeric, for example X "2000"
			// with Y "", the base-class MaxResolution captured in the constructor stays.
			if (int.TryParse(x, out valueX) &&
				int.TryParse(y, out valueY))
			{
				var config1 = (M3DStandardD3ViewConfig)config;
				config1.SetMaxResolution(new Size(valueX, valueY));
			}
			return config;
		}

		/// <summary>
		/// Does nothing; ApplicationStarter calls it after Startup returns.
		/// </summary>
		public void Uninitialize()
		{
		}
	}
}
