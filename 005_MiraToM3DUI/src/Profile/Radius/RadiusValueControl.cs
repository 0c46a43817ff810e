/*
 * Result palette with a single radius row in a ValueLabelTable. ShowResult puts the given
 * preformatted string into the value label, which is empty until then.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile.Radius
{
    /// <summary>
    /// 半径計測の結果を表示するパレット
    /// </summary>
    public class RadiusValueControl : UserControl
    {
        private readonly Label lblRadius;

        public RadiusValueControl()
        {
            var table = new ValueLabelTable();
            this.lblRadius = table.AddRow(MeasurementItemNames.Radius);
            this.Controls.Add(table);
        }

        /// <summary>
        /// 計測結果（表示用に整形済みの文字列）を表示します。
        /// </summary>
        public void ShowResult(string radius)
        {
            this.lblRadius.Text = radius;
        }
    }
}
