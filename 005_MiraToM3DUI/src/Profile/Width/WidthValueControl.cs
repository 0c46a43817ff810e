/*
 * Shows the two width results as a two-row label table; the constructor builds the rows once, and
 * ShowResult only replaces label text, so callers pass strings that are already formatted.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile.Width
{
    /// <summary>
    /// 幅計測の結果（第1・第2切片の長さ）を表示するパレット
    /// </summary>
    public class WidthValueControl : UserControl
    {
        private readonly Label lblWidth1;
        private readonly Label lblWidth2;

        public WidthValueControl()
        {
            var table = new ValueLabelTable();
            this.lblWidth1 = table.AddRow(MeasurementItemNames.ProfileWidth1);
            this.lblWidth2 = table.AddRow(MeasurementItemNames.ProfileWidth2);
            this.Controls.Add(table);
        }

        /// <summary>
        /// 計測結果（表示用に整形済みの文字列）を表示します。
        /// </summary>
        public void ShowResult(string width1, string width2)
        {
            // Both labels are replaced on every call, and the text is shown as given, with no
            // formatting here.
            this.lblWidth1.Text = width1;
            this.lblWidth2.Text = width2;
        }
    }
}
