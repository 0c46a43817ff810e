/*
 * Maps each supported display language to its culture name and back, and lists which languages
 * have resources installed. All lookups go through one fixed table of eleven entries.
 */
using System.IO;
using System.Linq;

namespace MiraTo.M3DApp
{
	public static class Languages
	{
		/// <summary>
		/// 利用可能な言語一覧
		/// </summary>
		private static readonly LanguageCultureMap[] LanguageCultureMaps =
		{
			new LanguageCultureMap(LanguageType.Japanese, "ja-JP"),
			new LanguageCultureMap(LanguageType.English, "en-US"),
			new LanguageCultureMap(LanguageType.Korean, "ko-KR"),
			new LanguageCultureMap(LanguageType.ZhHans, "zh-CN"),
			new LanguageCultureMap(LanguageType.ZhHant, "zh-Hant"),
			new LanguageCultureMap(LanguageType.German, "de-DE"),
			new LanguageCultureMap(LanguageType.Italian, "it-IT"),
			new LanguageCultureMap(LanguageType.Spanish, "es-ES"),
			new LanguageCultureMap(LanguageType.French, "fr-FR"),
			new LanguageCultureMap(LanguageType.Russian, "ru-RU"),
			new LanguageCultureMap(LanguageType.Czech, "cs-CZ"),
		};

		/// <summary>
		/// 利用可能な言語一覧を返す
		/// </summary>
		/// <param name="resourcesDir">資源ファイルの格納場所</param>
		/// <returns>利用可能な言語一覧</returns>
		public static LanguageType[] SearchAvailableLangages(string resourcesDir)
		{
			// A language counts as available when a folder named after its culture, e.g. "de-DE",
			// exists under resourcesDir. Results follow table order, and English is appended at
			// the end if its folder is absent.
			var result = LanguageCultureMaps.Where(lang => Directory.Exists(Path.Combine(resourcesDir, lang.CultureName))).Select(lang => lang.Language).ToList();
			if (!result.Contains(LanguageType.English))
			{
				result.Add(LanguageType.English);
			}
			return result.ToArray();
		}

		/// <summary>
		/// 画面言語に対応した文化圏を返す
		/// </summary>
		/// <param name="languageType">画面言語</param>
		/// <returns>画面言語に対応した文化圏</returns>
		public static string GetCultureName(LanguageType languageType)
		{
			var map = LanguageCultureMaps.Where(l => l.Language == languageType).FirstOrDefault();
			if (map == null)
			{
				// This is reached for a language that is not in the table, such as Unknown.
				return "";
			}
			return map.CultureName;
		}

		/// <summary>
		/// 文化圏に対応した画面言語を返す
		/// </summary>
		/// <param name="caltureName">文化圏</param>
		/// <returns>文化圏に対応した画面言語</returns>
		public static LanguageType GetLanguageType(string caltureName)
		{
			// The comparison is exact and case-sensitive, so "en-us" gives Unknown while "en-US"
			// gives English.
			var map = LanguageCultureMaps.Where(l => l.CultureName == caltureName).FirstOrDefault();
			if (map == null)
			{
				return LanguageType.Unknown;
			}
			return map.Language;
		}
	}
}
