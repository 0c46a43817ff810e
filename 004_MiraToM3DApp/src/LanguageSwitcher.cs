/*
 * Sets the current thread's formatting culture and UI culture to a requested language, if that
 * language is known and installed.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Logging;

namespace MiraTo.M3DApp
{
    public static class LanguageSwitcher
    {
        public static void Switch(LanguageType language)
        {
            // English always counts as installed, while any other language needs its culture
            // folder under the startup directory. A failure to create the culture is logged and
            // leaves the thread's cultures unchanged.
            if (language != LanguageType.Unknown &&
                Languages.SearchAvailableLangages(System.Windows.Forms.Application.StartupPath).Contains(language))
            {
                TraceLog.WriteLine("言語 : {0}", language.ToString());
                try
                {
                    var culture = new CultureInfo(Languages.GetCultureName(language));
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
                catch (System.Exception ex)
                {
                    TraceLog.WriteExceptionInfo(ex);
                }
            }
        }
    }
}
