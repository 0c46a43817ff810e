/*
 * Parses the command line used for WinROOF linkage. CheckIsWinROOFCommand tests the first argument
 * for "-WinROOF". The constructor then reads an optional "-Demo" at index 1, followed by the mode,
 * title, language and scale at fixed positions. "-Demo" moves each of those positions one step to
 * the right. The parser reports no files to open and keeps its own language value, separate from
 * the base class.
 */
using System;
using System.Linq;

using MiraTo.M3DApp;

namespace MiraTo.M3DStandard.WinROOFCommand
{
	/// <summary>
	/// コマンド引数を解析するクラス
	/// </summary>
	class WinROOFCommandArgs : StandardCommandArgs
	{
		#region Constants

		/// <summary>
		/// WinROOF連携起動コマンド
		/// </summary>
		private const string WinROOFCommand = "-WinROOF";

		/// <summary>
		/// WinROOF連携起動デモコマンド
		/// </summary>
		private const string WinROOFDemoCommand = "-Demo";

		/// <summary>
		/// モード「表示」
		/// </summary>
		private const string WinROOFStartupModeDisplay = "disp";

		/// <summary>
		/// モード「解析」
		/// </summary>
		private const string WinROOFStartupModeMeasurement = "meas";

		#endregion

		#region Member

		/// <summary>
		/// 起動コマンド
		/// </summary>
		private StartupCommandTypes commandType;
		
		/// <summary>
		/// 起動モード
		/// </summary>
		private StartupModes startupMode;

		/// <summary>
		/// アプリケーションのタイトル
		/// </summary>
		private string applicationTitle;

		/// <summary>
		/// 利用言語
		/// </summary>
		public override LanguageType Language
		{
			// This getter-only auto-property is set only in the constructor. Because it replaces
			// the base property, StandardCommandArgs.SetLanguage does not change what this type
			// reports.
			get;
		} = (LanguageType)(-1);
		#endregion


		#region Constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		public WinROOFCommandArgs(string[] _args) : base(_args)
		{
			startupMode = StartupModes.Display;
			applicationTitle = null;

			// For example, with "-WinROOF -Demo meas Title 1 150", start becomes 1. The mode at
			// index 2 gives Measurement, the title is "Title", the language is read from index 4
			// and the scale is 150.
			int start = 0;
			if ((_args.Length >= 2) && (_args[1] == WinROOFDemoCommand))
			{
				commandType = StartupCommandTypes.WinROOFDemo;
				start = 1;
			}
			else
			{
				commandType = StartupCommandTypes.WinROOF;
			}

			int modeIndex = 1 + start;
			int titleIndex = 2 + start;
			int languageIndex = 3 + start;
			int scaleIndex = 4 + start;

			// Any mode text other than "meas" keeps the default Display mode, and so does a
			// missing argument.
			if (_args.Length > modeIndex)
			{
				string modeArg = _args[modeIndex];
				if (modeArg == WinROOFStartupModeMeasurement)
				{
					startupMode = StartupModes.Measurement;
				}
			}
			if (_args.Length > titleIndex)
			{
				applicationTitle = _args[titleIndex];
			}
			if(_args.Length > languageIndex)
			{
				int result;
				// A language that does not parse, or is not a defined LanguageType, keeps -1.
				if (int.TryParse(_args[languageIndex], out result) &&
					Enum.GetValues(typeof(LanguageType)).Cast<int>().Contains(result))
				{
					Language = (LanguageType)result;
				}
			}
			// A scale that does not parse stays null, so Program falls back to the saved user
			// scale. A missing scale argument becomes 100, so automatic scaling is never chosen in
			// that case.
			if (_args.Length > scaleIndex)
			{
				int result;
				if (int.TryParse(_args[scaleIndex], out result))
				{
					ApplicationScale = result;
				}
			}
			else
			{
				ApplicationScale = 100;
			}
		}

		#endregion


		#region Properties

		public override StartupCommandTypes CommandType
		{
			get
			{
				return commandType;
			}
		}


		public override StartupModes StartupMode
		{
			get
			{
				return startupMode;
			}
		}


		public override string[] OpenFileNames
		{
			get
			{
				// Always returns an empty array, so a linkage start opens no files from its
				// arguments.
				return new string[] { };
			}
		}


		public override string ApplicationTitle
		{
			get
			{
				return applicationTitle;
			}
		}


		public override int? ApplicationScale { get; }
		#endregion



		#region Public Static Methods

		/// <summary>
		/// WinROOF連携からのコマンドラインか判定します。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <returns>WinROOF連携からのコマンドラインならtrue、そうでなければfalse</returns>
		public static bool CheckIsWinROOFCommand(string[] _args)
		{
			if (_args == null || _args.Length == 0)
			{
				return false;
			}

			// Uses an exact, case-sensitive comparison on the first argument; null or empty input
			// returns false.
			return (_args[0] == WinROOFCommandArgs.WinROOFCommand) ? true : false;
			
		}


		#endregion
	}
}
