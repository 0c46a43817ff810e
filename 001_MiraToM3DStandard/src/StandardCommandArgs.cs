/*
 * Parses the command line for a normal start on top of the base parser. It reports command type
 * Normal, startup mode Measurement, no title and no scale override; derived parsers override
 * these. The language is copied from the base at construction and can be replaced later with
 * SetLanguage, which Program uses to apply the language saved in the ini.
 */
using MiraTo.M3DApp;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 3次元測定標準部分用コマンドライン引数を解析するクラス
	/// </summary>
	class StandardCommandArgs : CommandLineArgs
	{
		/// <summary>
		/// 起動モード
		/// </summary>
		public enum StartupModes
		{
			/// <summary>
			/// 表示モード
			/// </summary>
			Display,

			/// <summary>
			/// 計測解析モード
			/// </summary>
			Measurement
		}

		/// <summary>
		/// A value of -1 stands for "no language specified"; Program tests for it to decide whether
		/// to use the ini setting.
		/// </summary>
		private LanguageType languageType = (LanguageType)(-1);


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_args">コマンド引数</param>
		public StandardCommandArgs(string[] _args)
			: base(_args)
		{
			//引数が渡されていない場合、base側で-1が返ってくる
			languageType = base.Language;
		}



		public virtual StartupCommandTypes CommandType
		{
			get
			{
				return StartupCommandTypes.Normal;
			}
		}


		public virtual StartupModes StartupMode
		{
			get
			{
				return StartupModes.Measurement;
			}
		}


		public virtual string ApplicationTitle
		{
			get
			{
				return null;
			}
		}


		public override LanguageType Language
		{
			get
			{
				return languageType;
			}
		}


		public virtual int? ApplicationScale
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// Changes only this class's stored value, so it affects Language only in types that do not
		/// override that property.
		/// </summary>
		public void SetLanguage(LanguageType value)
		{
			languageType = value;
		}
	}
}
