/*
 * Starts the standard 3D measurement application. The static constructor runs first; it sets up
 * the protect-key checker, picks a per-user data folder depending on whether a free license file
 * exists, and points the ini and user-config settings at their files. Main then probes the
 * framework, parses the command line, takes the language from the ini when none was given, and
 * sets the UI scale for the monitor under the saved window position. Unless this is a demo start,
 * it checks the license: the USB key first, then the network key. That check decides the view mode
 * and the optional file readers. Last, it builds the initializer, factory and configs and hands
 * them to ApplicationStarter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Logging;

using MiraTo;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.App.ProtectKey;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.Option;
using MiraTo.M3DStandard.ProductInfo;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// アプリケーションのエントリーポイントを含むクラスです。
	/// </summary>
	internal static class Program
	{
		#region Constructor

		/// <summary>
		/// 静的コンストラクタ
		/// </summary>
		static Program()
		{
			// The cloud flag of this checker configures the protect-key checker before Main runs;
			// Main creates its own checker instance later.
			StandardAvailableModeChecker standardAvailableModeChecker =
				new StandardAvailableModeChecker();

			M3DHaspChecker.Initialize(standardAvailableModeChecker.WinROOFisCloud);

			string localAppDataFolder = "";
			// The folder is chosen from whether a free license file exists, so free and normal
			// licenses keep separate settings and user config.
			if (NetLicenseFile.WinROOFFreeLicenseFileExists)
			{
				localAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Welvania Corporation\3DMeasurement_Free");
			}
			else
			{
				localAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Welvania Corporation\3DMeasurement");
			}
			ApplicationDataFolder.Path = localAppDataFolder;
			// Uses two ini files: one beside the executable and one in the per-user folder. This
			// line must follow the assignment of ApplicationDataFolder.Path, which it reads.
			M3DSettingsIni.Initialize(Path.Combine(Application.StartupPath, @"3DMeasurement.ini"), Path.Combine(ApplicationDataFolder.Path, @"Setting.ini"));

			//ユーザー設定のファイルパス
			SettingsWrapperXml.Initialize(Path.Combine(ApplicationDataFolder.Path, @"user.config"));
		}

		#endregion


		/// <summary>
		/// アプリケーションのエントリーポイントです。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		[STAThread]
		private static void Main(string[] _args)
		{
			//.NET Framework が壊れていないかチェック
			try
			{
				// Constructing an XmlDocument works as a probe: if it throws, the framework is
				// treated as damaged, an error is shown and the application exits.
				var xmlDoc = new XmlDocument();
			}
			catch
			{
				MessageBox.Show(MessageResource.DotNetFrameworkDamaged, MessageResource.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			//コマンドライン引数の有無で使用モードが変わるため
			StandardCommandArgs args = CommandArgsFactory.CreateCommandArgs(_args);

			if (args.CommandType == StartupCommandTypes.Normal)
            {
				// A value of -1 means no language was given. The ini value replaces it only when
				// it parses as an int that is a defined LanguageType; for example, an ini value of
				// "abc" or "99" leaves -1 in place.
				if (args.Language == (LanguageType)(-1))
				{
					//iniファイルから
					var setString = M3DSettingsIni.LanguageType;
					int result;
					if (!string.IsNullOrEmpty(setString) && int.TryParse(setString, out result) &&
						Enum.GetValues(typeof(LanguageType)).Cast<int>().Contains(result))
					{
						args.SetLanguage((LanguageType)result);
					}
				}
			}

			using (SettingsWrapper userSettings = new SettingsWrapperXml())
			{
				userSettings.Reload();

				Size size = userSettings.MainFormSize;
				Point loc = userSettings.MainFormLocation;
				if (userSettings.MainFormWindowState.HasValue)
				{
					// For a maximized window, the saved location is moved by half the saved size.
					// For example, a location of (0,0) with a size of 1920x1080 becomes (960,540),
					// so Screen.FromPoint tests the window's centre rather than its corner.
					if (userSettings.MainFormWindowState.Value == FormWindowState.Maximized)
					{
						loc.X = loc.X + size.Width / 2;
						loc.Y = loc.Y + size.Height / 2;
					}
				}

				//起動時のウィンドウ座標からモニター情報を取得し、倍率を算出して初期化する。
				Screen targetScreen = Screen.FromPoint(loc);
				int appScale;
				// A scale given on the command line, in percent, takes priority over the scale
				// stored in the user settings.
				if (args.ApplicationScale != null)
				{
					appScale = args.ApplicationScale.Value;
				}
				else
				{
					appScale = userSettings.ApplicationScale;
				}
				// A scale of zero or less means automatic: a screen at least 1920 pixels tall gets
				// factor 2, any other screen gets 1. Otherwise the percent is divided by 100, so
				// 150 gives 1.5.
				if (appScale <= 0)
				{
					//モニターの高さから倍率を計算
					if (targetScreen.Bounds.Height >= 1920)
					{
						M3DApplicationScale.Initialize(targetScreen, 2);
					}
					else
					{
						M3DApplicationScale.Initialize(targetScreen, 1);
					}
				}
				else
				{
					M3DApplicationScale.Initialize(targetScreen, (float)appScale / 100);
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			//ユーザー設定の言語を適用
			LanguageSwitcher.Switch(args.Language);

			StandardAvailableModeChecker standardAvailableModeChecker =
				new StandardAvailableModeChecker();

			// A Display startup mode turns on the view change; a Browse license mode sets the same
			// flag further down.
			bool changeApplicationView = args.StartupMode == StandardCommandArgs.StartupModes.Display;

			//標準のコマンドライン引数に対応したM3DFileLoadSettingを取得
			M3DStandardFileLoadSetting loadSetting = new M3DStandardFileLoadSetting();

			//デモ起動でなければ、利用条件を確認
			if (args.CommandType != StartupCommandTypes.WinROOFDemo)
			{
				IM3DHaspChecker checker = null;
				try
				{
					// The first check looks only at the USB key. When it finds no usable mode,
					// that checker is disposed and a check of the network key alone replaces it.
					checker = HaspCheckerFactory.Create(checkUsb: true, checkNetProtectKey: false);
					StandardProductInfo.CheckProductInfo(checker, standardAvailableModeChecker);

					// プロテクトキー無しスタンドアロン版もしくはフリーライセンスで起動されたらネットライセンスキーのチェックを行う
					if (StandardProductInfo.AvailableMode == AvailableModes.None)
					{
						checker.Dispose();
						checker = HaspCheckerFactory.Create(checkUsb: false, checkNetProtectKey: true);

						StandardProductInfo.CheckProductInfo(checker, standardAvailableModeChecker);
						// If the network key grants a mode, IsProtectKeyTypeNet is set;
						// StandardMainController then skips watching the protect key once the main
						// form loads.
						if (StandardProductInfo.AvailableMode != AvailableModes.None)
						{
							// ネットライセンスを用いて起動時は、ローカルライセンスが存在していてもネットライセンスモードで起動する
							StandardProductInfo.IsProtectKeyTypeNet = true;
						}
					}


					switch (StandardProductInfo.AvailableMode)
					{
						// With no usable mode, the application shows an error naming the
						// application title and exits before any window is created.
						case AvailableModes.None:
							MessageBox.Show(string.Format(MessageResource.HaspCheckError, M3DStandardResource.ApplicationTitle),
								MessageResource.Error);
							return;

						case AvailableModes.Browse:
							changeApplicationView = true;
							break;
					}

					StandardProductInfo.CheckOption(checker);
					// Option 81 turns on both of these readers, and option 82 turns on the next
					// one. Each is checked only while the flags it sets are still off.
					if ((!loadSetting.VKFileReadEnable) || (!loadSetting.ZrpFileReadEnable))
					{
						if (checker.CheckOption(81))
						{
							loadSetting.VKFileReadEnable = true;
							loadSetting.ZrpFileReadEnable = true;
						}
					}
					if (!loadSetting.OlympusFileReadEnable)
					{
						if (checker.CheckOption(82))
						{
							loadSetting.OlympusFileReadEnable = true;
						}
					}
				}
				finally
				{
					// Disposes whichever checker is current when the block ends, including an
					// early return or an exception.
					if (checker != null)
					{
						checker.Dispose();
					}
				}
			}

			string applicationTitle = M3DStandardResource.ApplicationTitle;
			if (ApplicationInfo.IsOEM)
			{
				applicationTitle = M3DStandardResource.ApplicationTitleOEM;
			}
			// The OEM title replaces the normal one, and a non-empty title from the command line
			// overrides both.
			string windowTitle = string.IsNullOrEmpty(args.ApplicationTitle) ? applicationTitle : args.ApplicationTitle;

			IM3DInitializer initializer = new M3DStandardInitializer();
			// StandardOptions wraps the initializer, so the factory, the configs and Initialize
			// below all go through the wrapped instance.
			initializer = new StandardOptions().CreateOptionInitializer(initializer);

			IM3DFactory factory = initializer.CreateM3DFactory();

			D3ViewConfig d3ViewConfig = initializer.CreateD3ViewConfig();
			IProfileConfig profileConfig = initializer.CreateProfileConfig();

			// The WinROOF argument is a bit test on CommandType, so it is true for any command
			// type that shares that flag bit; the next argument is false only for a demo start.
			IM3DConfig m3dConfig = initializer.CreateM3DConfig(changeApplicationView, (args.CommandType & StartupCommandTypes.WinROOF) != 0,
				args.CommandType != StartupCommandTypes.WinROOFDemo, d3ViewConfig, profileConfig, loadSetting,
				windowTitle, standardAvailableModeChecker.WinROOFisCloud);

			// The initializer is given its config and factory before ApplicationStarter receives
			// it.
			initializer.Initialize(m3dConfig, factory);

			ApplicationStarter applicationStarter = new ApplicationStarter();
			applicationStarter.Start(args, ApplicationDataFolder.Path, initializer, standardAvailableModeChecker);
		}
	}
}
