/*
 * Converts TDV file versions to and from their header text, "TDV" followed by the version number
 * padded to three digits.
 */
using System.Text.RegularExpressions;

namespace MiraTo.D3Viewer.Core
{
    internal class TdvFileVersionConverter
    {
        private static string TDV_FILE_VERSION_PREFIX = "TDV";
        private static string TDV_FILE_VERSION_FORMAT = "TDV{0:D3}";
        private static string TDV_FILE_VERSION_PATTERN = "TDV[0-9]{3}";

        /// <summary>
        /// Formats the enum's numeric value with D3, e.g. a value of 4 gives "TDV004".
        /// </summary>
        public static string ConvertToString(TdvFileVersion version)
        {
            return string.Format(TDV_FILE_VERSION_FORMAT, (int)version);
        }

        public static TdvFileVersion ConvertToVersion(string fileVersion)
        {
            // The format uses D3, so the text must be exactly six characters, which also keeps the
            // unanchored pattern check below from matching inside longer text.
            if (fileVersion.Length != (TDV_FILE_VERSION_FORMAT.Contains("{0:D2}") ? TDV_FILE_VERSION_PREFIX.Length + 2 : TDV_FILE_VERSION_PREFIX.Length + 3))
            {
                return TdvFileVersion.Undefined;
            }

            if(!Regex.IsMatch(fileVersion,TDV_FILE_VERSION_PATTERN))
            {
                return TdvFileVersion.Undefined;
            }

            int parsedVersion;
            if (int.TryParse(fileVersion.Substring(TDV_FILE_VERSION_PREFIX.Length), out parsedVersion))
            {
                // Any number of 4 or more is read as Version4, e.g. "TDV007" gives Version4.
                if (parsedVersion >= 4)
                {
                    return TdvFileVersion.Version4;
                }
                try
                {
                    // Numbers below 4 map only to values the enum defines; anything else returns
                    // Undefined.
                    if (System.Enum.IsDefined(typeof(TdvFileVersion), parsedVersion))
                    {
                        return (TdvFileVersion)parsedVersion;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            return TdvFileVersion.Undefined;
        }
    }
}
