/*
 * Supplies the text encoding and the number formatting used when writing CSV values.
 */
using System.Text;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.Csv
{
    public class CsvHelper
    {
        /// <summary>
        /// 文字セット(Encoding)を得る。
        /// </summary>
        public Encoding GetEncoding()
        {
            try
            {
                // The encoding name comes from a localized resource; if the lookup throws, ASCII
                // is used instead.
                return Encoding.GetEncoding(MessageResource.Encoding);
            }
            catch
            {
                return Encoding.ASCII;
            }
        }

        public string GetCsvValueString(double d)
        {
            // G9 keeps at most nine significant digits, e.g. 1.23456789012 becomes "1.23456789",
            // formatted with the current culture.
            return d.ToString("G9");
        }
    }
}
