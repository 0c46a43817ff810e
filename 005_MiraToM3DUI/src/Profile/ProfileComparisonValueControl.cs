/*
 * Shows the areas above and below the reference as two caption/value rows in a ValueLabelTable.
 * ShowResult copies the two preformatted strings into the value labels, which stay empty until the
 * first call.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイル比較の結果（基準より上・下の面積）を表示するパレット
    /// </summary>
    public class ProfileComparisonValueControl : UserControl
    {
        private readonly Label lblUpperArea;
        private readonly Label lblLowerArea;

        public ProfileComparisonValueControl()
        {
            var table = new ValueLabelTable();
            this.lblUpperArea = table.AddRow(MeasurementItemNames.ComparisonUpperArea);
            this.lblLowerArea = table.AddRow(MeasurementItemNames.ComparisonLowerArea);
            this.Controls.Add(table);
        }

        /// <summary>
        /// 比較結果を表示します。
        /// </summary>
        public void ShowResult(ProfileComparisonValueText value)
        {
            // value is dereferenced without a check, so passing null throws.
            this.lblUpperArea.Text = value.UpperArea;
            this.lblLowerArea.Text = value.LowerArea;
        }
    }
}
