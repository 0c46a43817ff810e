/*
 * Starts the standard application either in plain mode or in a WinROOF-driven mode, chosen by the
 * WinROOF bit of the command type. In WinROOF mode it loads winroofcommand.xml, or uses default
 * parameters, and writes its decimal digits and Z-axis-fixed values into the persisted M3D
 * settings. After Startup returns and the initializer is uninitialized, it reads those two values
 * back into the parameters and restores the user's earlier settings. It then saves the parameter
 * file. The old settings must be captured before they are overwritten, because the shutdown block
 * restores from that snapshot.
 */
using System.IO;
using MiraTo.M3DApp;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DStandard.ProductInfo;
using MiraTo.M3DStandard.WinROOFCommand;
using Logging;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// アプリケーションのスタートクラスです。
	/// </summary>
	internal class ApplicationStarter
	{
		//メソッド-----------------------------------------------------------

		/// <summary>
		/// コマンド引数よりアプリケーションのスタートを行います。
		/// </summary>
		/// <param name="args">コマンド引数</param>
		/// <param name="appDataFolder">アプリケーションデータのフォルダ名</param>
		/// <param name="initializer">M3Dの初期化クラスインスタンス</param>
		/// <param name="avilableModeChecker">
		/// 使用可能な計測モードチェッカー
		/// </param>
		public void Start(StandardCommandArgs args, string appDataFolder,
			IM3DInitializer initializer,
			IAvailableModeChecker avilableModeChecker)
		{
			// winroofcommand.xmlのデータはパブリックの中に格納する。
			WinROOFCommandParameter winROOFCommandParam = null;
			string winROOFCommandFileName = null;
			// CommandType is a flag set, so other bits may be set alongside WinROOF; the bitwise
			// test only checks this one.
			if ((args.CommandType & StartupCommandTypes.WinROOF) != 0)
			{
				winROOFCommandFileName = Path.Combine(appDataFolder, "winroofcommand.xml");
				if (File.Exists(winROOFCommandFileName))
				{
					// A file that exists but fails to load is silently ignored here.
					try
					{
						winROOFCommandParam = new WinROOFCommandParameter(winROOFCommandFileName);
					}
					catch
					{
					}
				}
				// Covers both a missing file and a failed load, so winROOFCommandParam is non-null
				// whenever the WinROOF bit is set.
				if (winROOFCommandParam == null)
				{
					winROOFCommandParam = new WinROOFCommandParameter();
				}
			}

			SettingsWrapper oldSettings = null;

			if (winROOFCommandParam != null)
			{
				// This snapshot is taken before the overwrite below, so the shutdown block can
				// restore DecimalDigits and D3View_ZAxisFixed from it.
				oldSettings = M3DSettings.CreateNew() as SettingsWrapper;
				oldSettings.Reload();

				// WinROOFから渡された設定を反映
				using (var settings = M3DSettings.CreateNew() as SettingsWrapper)
				{
					settings.Reload();
					settings.DecimalDigits = winROOFCommandParam.D3Parameter.NumberOfDecimalDigits;
					settings.D3View_ZAxisFixed = winROOFCommandParam.D3Parameter.ZAxisFixed;
					settings.Save();
				}

				// The WinROOF path passes false for the boolean argument where the plain path
				// passes true.
				StandardMainController.Startup(
					args,
					winROOFCommandParam,
					winROOFCommandParam.D3Parameter,
					winROOFCommandParam.D2Parameter,
					initializer,
					false,
					avilableModeChecker);
			}
			else
			{
				StandardMainController.Startup(
					args,
					initializer,
					true,
					avilableModeChecker);
			}
			// Called after either Startup call returns, and before the settings are restored.
			initializer.Uninitialize();

			// 終了処理
			if (winROOFCommandParam != null)
			{
				using (var settings = M3DSettings.CreateNew() as SettingsWrapper)
				{
					settings.Reload();
					// Values changed during the session flow back into the command parameters
					// first, then the settings file is reset to the snapshot.
					winROOFCommandParam.D3Parameter.NumberOfDecimalDigits = settings.DecimalDigits;
					winROOFCommandParam.D3Parameter.ZAxisFixed = settings.D3View_ZAxisFixed;
					settings.DecimalDigits = oldSettings.DecimalDigits;
					settings.D3View_ZAxisFixed = oldSettings.D3View_ZAxisFixed;
					settings.Save();
				}
				if (winROOFCommandParam != null)
				{
					try
					{
						// Creates the folder when it is missing; any failure while creating it or
						// saving is logged and swallowed so shutdown continues.
						string dir = Path.GetDirectoryName(winROOFCommandFileName);
						if (!Directory.Exists(dir))
						{
							Directory.CreateDirectory(dir);
						}
						winROOFCommandParam.Save(winROOFCommandFileName);
					}
					catch (System.Exception e)
					{
						TraceLog.WriteExceptionInfo(e);
					}
				}
			}
		}
	}
}
