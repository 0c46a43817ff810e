/*
 * Displays one angle value in a single row of a ValueLabelTable. ShowResult writes the given text
 * into the row's label.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile.Angle
{
    /// <summary>
    /// 角度計測の結果を表示するパレット
    /// </summary>
    public class AngleValueControl : UserControl
    {
        private readonly Label lblAngle;

        public AngleValueControl()
        {
            var table = new ValueLabelTable();
            // AddRow returns the label for this row, which is kept so ShowResult can update it.
            this.lblAngle = table.AddRow(MeasurementItemNames.Angle);
            this.Controls.Add(table);
        }

        /// <summary>
        /// 計測結果（表示用に整形済みの文字列）を表示します。
        /// </summary>
        public void ShowResult(string angle)
        {
            // The string must already be formatted by the caller.
            this.lblAngle.Text = angle;
        }
    }
}
