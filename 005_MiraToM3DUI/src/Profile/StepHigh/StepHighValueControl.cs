/*
 * Result palette with a single step-height row in a ValueLabelTable. ShowResult puts the given
 * preformatted string into the value label, which is empty until then.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile.StepHigh
{
    /// <summary>
    /// 段差計測の結果を表示するパレット
    /// </summary>
    public class StepHighValueControl : UserControl
    {
        private readonly Label lblStepHigh;

        public StepHighValueControl()
        {
            var table = new ValueLabelTable();
            this.lblStepHigh = table.AddRow(MeasurementItemNames.ProfileStepHigh);
            this.Controls.Add(table);
        }

        /// <summary>
        /// 計測結果（表示用に整形済みの文字列）を表示します。
        /// </summary>
        public void ShowResult(string stepHigh)
        {
            this.lblStepHigh.Text = stepHigh;
        }
    }
}
