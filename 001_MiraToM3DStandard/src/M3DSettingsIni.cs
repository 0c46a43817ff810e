/*
 * Gives static access to values in the INI setup file. Initialize must run first to bind the main
 * settings file and a separate per-user file path. Until then every string getter returns "" and
 * PalettePosition returns Right. Language type is read from the per-user file first and falls back
 * to the main file; it is the only value that can be written. All other values come back as raw
 * strings, and parsing and defaults are left to callers such as M3DStandardFileLoadSetting and
 * M3DStandardInitializer.
 */
using System.Windows.Forms;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Win32API;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 3D簡易版のセッティング情報を管理するクラスです。
	/// </summary>
	internal static class M3DSettingsIni
	{
		//定数---------------------------------------------------------------

		/// <summary>
		/// 言語セクション文字列
		/// </summary>
		private const string LanguageSection = "Language";

		/// <summary>
		/// 言語種類キー文字列
		/// </summary>
		private const string LanguageTypeKey = "Type";

		/// <summary>
		/// CSVファイルセクション文字列
		/// </summary>
		private const string CsvFileSection = "CsvFile";

		/// <summary>
		/// CSVファイルEMPTY値キー文字列
		/// </summary>
		private const string CsvFileEmptyValueKey = "EmptyValue";

		/// <summary>
		/// CSVファイルY値反転キー文字列
		/// </summary>
		private const string CsvFileInvertYKey = "InvertY";

		/// <summary>
		/// CSVファイルZ値反転キー文字列
		/// </summary>
		private const string CsvFileInvertZKey = "InvertZ";

		/// <summary>
		/// ベース画素サイズ
		/// </summary>
		private const string CsvFileBasePixelSizeKey = "BasePixelSize";

		/// <summary>
		/// セッティングセクション文字列
		/// </summary>
		private const string SettingsSection = "Settings";

		/// <summary>
		/// VKファイル読み込み許可キー文字列
		/// </summary>
		private const string VKFileEnableReadKey = "EnableReadVk4";

		/// <summary>
		/// ZRPファイル読み込み許可キー文字列
		/// </summary>
		private const string ZrpFileEnableReadKey = "EnableReadZRP";

		/// <summary>
		/// ZRP読込専用アプリケーションの使用有無
		/// </summary>
		private const string ZrpFileLoadApplicationKey = "ZRPImageLoader";

		/// <summary>
		/// Lextファイル読み込み許可
		/// </summary>
		private const string OlympusFileEnableReadKey = "EnableReadLext";

		/// <summary>
		/// 摩耗減量セクション文字列
		/// </summary>
		private const string AbrasionLossSection = "AbrasionLoss";

		/// <summary>
		/// VSI用基準幅値キー文字列
		/// </summary>
		private const string AbrasionLossVsiDefaultWidthKey = "VsiDefaultWidth";

		/// <summary>
		/// VSI用基準幅単位キー文字列
		/// </summary>
		private const string AbrasionLossVsiDefaultWidthUnitKey = "VsiDefaultWidthUnit";

		/// <summary>
		/// 3DViewセクション文字列
		/// </summary>
		private const string D3ViewSection = "3DView";

		/// <summary>
		/// 解像度Xキー文字列
		/// </summary>
		private const string D3ViewResolutionXKey = "ResolutionX";

		/// <summary>
		/// 解像度Yキー文字列
		/// </summary>
		private const string D3ViewResolutionYKey = "ResolutionY";

		/// <summary>
		/// 解像度Xキー文字列(x86)
		/// </summary>
		private const string D3ViewResolutionXKey_x86 = "ResolutionX(x86)";

		/// <summary>
		/// 解像度Yキー文字列(x86)
		/// </summary>
		private const string D3ViewResolutionYKey_x86 = "ResolutionY(x86)";

		/// <summary>
		/// Paletteセクション文字列
		/// </summary>
		private const string PaletteSection = "Palette";

		/// <summary>
		/// Paletteの表示位置
		/// </summary>
		private const string PalettePositionKey = "Position";

		//変数---------------------------------------------------------------

		/// <summary>
		/// セットアップ情報を管理するクラス
		/// </summary>
		private static IniFilePersister ini;

		/// <summary>
		/// ApplicationDataのフォルダ名
		/// </summary>
		private static string applicationDataPath;

		// 主な機能 ：スタティックコンストラクタ
		// パラメータ：なし
		// 返り値   ：なし
		// 備考     ：なし
		////////////////////////////////////////
		static M3DSettingsIni()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="settingFile">セットアップファイル名</param>
		/// <param name="applicationDataPath">ApplicationDataのパス</param>
		public static void Initialize( string settingFile, string applicationDataPath )
		{
			// Calling Initialize again replaces both bindings; all later reads use the new files.
			ini = new IniFilePersister( settingFile );
			M3DSettingsIni.applicationDataPath = applicationDataPath;
		}


		/// <summary>
		/// 言語種類
		/// </summary>
		public static string LanguageType
		{
			get
			{
				string ret = string.Empty;
				// File.Exists returns false for a null or missing path, so before Initialize, or
				// when the per-user file is absent, the per-user lookup is skipped.
				if ( System.IO.File.Exists( applicationDataPath ) )
				{
					IniFilePersister lan_ini = new IniFilePersister( applicationDataPath );
					ret = lan_ini.ReadValue( LanguageSection, LanguageTypeKey, "" );
				}

				// The main file is consulted only when the per-user lookup gave nothing, either
				// because the file is absent or because the key is empty. For example, per-user ""
				// plus a main-file value returns the main-file value.
				if ( ret.Equals( string.Empty ) && ini != null )
				{
					ret = ini.ReadValue( LanguageSection, LanguageTypeKey, "" );
				}
				return ret;
			}
			set
			{
				// Writes go only to the per-user file, never to the main settings file; because
				// the getter reads that file first, the written value wins on later reads.
				IniFilePersister lan_ini = new IniFilePersister( applicationDataPath );
				lan_ini.WriteValue( LanguageSection, LanguageTypeKey, value );
			}
		}

		/// <summary>
		/// CSVファイルEMPTY値
		/// </summary>
		public static string CsvFileEmptyValue
		{
			get
			{
				// The null guard lets these getters be called before Initialize; callers receive
				// "" and must treat it as unset, the same as a missing key.
				if ( ini == null ) return "";
				return ini.ReadValue( CsvFileSection, CsvFileEmptyValueKey, "" );
			}
		}

		/// <summary>
		/// CSVファイルY値反転フラグ
		/// </summary>
		public static string CsvFileInvertY
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( CsvFileSection, CsvFileInvertYKey, "" );
			}
		}

		/// <summary>
		/// CSVファイルZ値反転フラグ
		/// </summary>
		public static string CsvFileInvertZ
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( CsvFileSection, CsvFileInvertZKey, "" );
			}
		}

		/// <summary>
		/// CSVファイルベース画素サイズ
		/// </summary>
		public static string CsvFileBasePixelSize
		{
			get
			{

				if ( ini == null ) return "";
				return ini.ReadValue( CsvFileSection, CsvFileBasePixelSizeKey, "" );
			}
		}

		/// <summary>
		/// VKファイル読み込み許可
		/// </summary>
		public static string VKFileReadEnable
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( SettingsSection, VKFileEnableReadKey, "" );
			}
		}

		/// <summary>
		/// ZRPファイル読み込み許可
		/// </summary>
		public static string ZrpFileReadEnable
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( SettingsSection, ZrpFileEnableReadKey, "" );
			}
		}

		/// <summary>
		/// ZRP読込専用アプリケーションの使用有無
		/// </summary>
		public static string ZrpFileLoadApplication
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( SettingsSection, ZrpFileLoadApplicationKey, "" );
			}
		}

		/// <summary>
		/// LEXTファイル読み込み許可
		/// </summary>
		public static string OlympusFileReadEnable
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( SettingsSection, OlympusFileEnableReadKey, "" );
			}
		}

		/// <summary>
		/// 磨耗減量VSIファイル用基準幅値
		/// </summary>
		public static string AbrasionLossVsiDefaultWidth
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( AbrasionLossSection, AbrasionLossVsiDefaultWidthKey, "" );
			}
		}

		/// <summary>
		/// 磨耗減量VSIファイル用基準幅単位
		/// </summary>
		public static string AbrasionLossVsiDefaultWidthUnit
		{
			get
			{
				if ( ini == null ) return "";
				return ini.ReadValue( AbrasionLossSection, AbrasionLossVsiDefaultWidthUnitKey, "" );
			}
		}

		/// <summary>
		/// 3Dビュー解像度X値
		/// </summary>
		public static string D3ViewResolutionX
		{
			get
			{
				if ( ini == null )return "";
				return ini.ReadValue( D3ViewSection, D3ViewResolutionXKey, "" );
			}
		}

		/// <summary>
		/// 3Dビュー解像度Y値
		/// </summary>
		public static string D3ViewResolutionY
		{
			get
			{
				if ( ini == null )return "";
				return ini.ReadValue( D3ViewSection, D3ViewResolutionYKey, "" );
			}
		}

		/// <summary>
		/// 3Dビュー解像度X値
		/// </summary>
		public static string D3ViewResolutionX_x86
		{
			get
			{
				if ( ini == null )return "";
				// The x86 keys are kept separate so that 32-bit and 64-bit processes can use
				// different limits; the caller chooses by process bitness.
				return ini.ReadValue( D3ViewSection, D3ViewResolutionXKey_x86, "" );
			}
		}

		/// <summary>
		/// 3Dビュー解像度Y値
		/// </summary>
		public static string D3ViewResolutionY_x86
		{
			get
			{
				if ( ini == null )return "";
				return ini.ReadValue( D3ViewSection, D3ViewResolutionYKey_x86, "" );
			}
		}

		/// <summary>
		/// Paletteの表示位置
		/// </summary>
		public static DockStyle PalettePosition
		{
			get
			{
				// 初期値
				DockStyle position = DockStyle.Right;

				if ( ini == null ) return position;

				// A missing key reads as 0. Only 1 selects Left; every other value, such as 0 or
				// 2, gives Right.
				int value = ini.ReadValue( PaletteSection, PalettePositionKey, 0 );
				if ( value == 1 )
				{
					return DockStyle.Left;
				}
				return DockStyle.Right;
			}
		}

	}
}
