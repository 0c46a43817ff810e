/*
 * Runs the standard application's main controller. The static Startup sets the view-change flag,
 * installs the message box wrapper and prepares the application. It then has the initializer
 * create the controller and runs it inside a using block, so the controller is disposed when Run
 * returns. Any exception thrown during startup or the run goes to the trace log and is not
 * rethrown. When the main form loads, the controller starts watching the protect key only if the
 * product info was checked and the license did not come from the network key. A language change is
 * saved to the ini before the reboot.
 */
using System;

using MiraTo;
using MiraTo.M3DApp;
using MiraTo.M3DApp.App.ProtectKey;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
	// IStandardMainController stands in M3DStandardController.cs (built once, there).


	/// <summary>
	/// 3次元測定部標準部分のコントローラークラス
	/// </summary>
	class StandardMainController : MainController, IStandardMainController
	{

		/// <summary>
		/// 利用可能モードチェッカー
		/// </summary>
		private IAvailableModeChecker avilableModeChecker;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <param name="_initDocViewCondition">初期の画面表示状態</param>
		/// <param name="_initD3ViewCondition">3D画面の初期表示パラメータ</param>
		/// <param name="_initD2ViewCondition">2D画面の初期表示パラメータ</param>
		/// <param name="_avilableModeChecker">利用可能モードチェッカー</param>
		public StandardMainController(CommandLineArgs _args, IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition, ID2ViewCondition _initD2ViewCondition,
			IAvailableModeChecker _avilableModeChecker)
			: base(_args, _initDocViewCondition, _initD3ViewCondition, _initD2ViewCondition)
		{
			// The checker is kept so that MainForm_Load can build the protect-key watcher with it.
			avilableModeChecker = _avilableModeChecker;
		}


		/// <summary>
		/// 3次元測定部を起動します。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <param name="_initializer">アプリケーション初期化装置</param>
		/// <param name="changeApplicationViewEnable">アプリケーションビューの変更を可能にするか</param>
		/// <param name="_avilableModeChecker">利用可能モードチェッカー</param>
		public static void Startup(CommandLineArgs _args, IM3DInitializer _initializer,
			bool changeApplicationViewEnable, IAvailableModeChecker _avilableModeChecker)
		{
			// Passing null for all three view conditions starts without any initial document, 3D
			// or 2D view state.
			Startup(_args, null, null, null, _initializer, changeApplicationViewEnable, _avilableModeChecker);
		}


		/// <summary>
		/// 3次元測定部を起動します。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <param name="_initViewParam">文章表示状態</param>
		/// <param name="_initD3ViewParam">3D画面の初期表示状態</param>
		/// <param name="_initD2ViewParam">2D画面の初期表示状態</param>
		/// <param name="_initializer">アプリケーション初期化装置</param>
		/// <param name="changeApplicationViewEnable">アプリケーションビューの変更を可能にするか</param>
		/// <param name="_avilableModeChecker">利用可能モードチェッカー</param>
		public static void Startup(CommandLineArgs _args, IDocumentCondition _initViewParam, ID3ViewCondition _initD3ViewParam, ID2ViewCondition _initD2ViewParam, IM3DInitializer _initializer,
			bool changeApplicationViewEnable, IAvailableModeChecker _avilableModeChecker)
		{
			// Exceptions are logged and swallowed, so Startup always returns normally and the
			// caller cannot tell whether the run failed.
			try
			{
				// アプリケーションビュー変更の可否をセットします。
				MainController.ChangeApplicationViewEnable = changeApplicationViewEnable;

				//メッセージボックス初期化
				M3DMessageBox.Initialize(new M3DStandardMessageBoxWrapper());

				//起動前準備
				MainController.PrepareApplication(_args);

				// The view flag, the message box and PrepareApplication are set up before the
				// controller exists, so the controller already sees them when it is created.
				using (IStandardMainController controller =
					_initializer.CreateMainController(_args, _initViewParam, _initD3ViewParam, _initD2ViewParam, _avilableModeChecker))
				{
					controller.Run();
				}
			}
			catch (Exception exp)
			{
				Logging.TraceLog.WriteExceptionInfo(exp);
			}
		}

		#region MainController Members

		protected override void MainForm_Load(object sender, EventArgs e)
		{
			base.MainForm_Load(sender, e);

            // ネットライセンスを用いて起動した場合は状態監視を行わない
            if (StandardProductInfo.IsChecked && !StandardProductInfo.IsProtectKeyTypeNet)
			{
				// The watcher's checker holds the available mode as it stands when the form loads,
				// and compares later key states against that mode.
				base.BeginWatchProtectKey(new ProtectKeyWatcher(new ProtectKeyChecker(avilableModeChecker, StandardProductInfo.AvailableMode)));
			}
		}


		protected override void RebooteForLanguage(LanguageType newLanguage)
		{
			// Stores the language as an integer string, which Program parses and validates at the
			// next normal start; for example, a language value of 1 is saved as "1".
			M3DSettingsIni.LanguageType = ((int)newLanguage).ToString();
			Reboote();
		}

		#endregion


		#region IStandardMainController Members

		/// <summary>
		/// Implemented explicitly, so the interface's Run reaches the MainController run loop only
		/// through an IStandardMainController reference, as Startup uses it.
		/// </summary>
		void IStandardMainController.Run()
		{
			base.Run();
		}

		#endregion
	}
}
