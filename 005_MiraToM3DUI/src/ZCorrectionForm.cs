/*
 * Shows a small OK/Cancel dialog with one numeric field and passes its value in and out as a
 * double coefficient.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Z補正のダイアログ。元の Z キャリブレーションに掛ける係数を入力する
    /// </summary>
    public class ZCorrectionForm : Form
    {
        private readonly NumericUpDown numCoefficient;

        public ZCorrectionForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 90));
            Label lblCoefficient = new Label { Text = "Coefficient", AutoSize = true, Location = new Point(12, 16) };
            // The minimum and the step are both 0.0001, so four decimal places can show every
            // reachable step.
            this.numCoefficient = new NumericUpDown { Minimum = 0.0001m, Maximum = 1000m, DecimalPlaces = 4, Increment = 0.0001m, Location = new Point(160, 12), Width = 100 };
            this.Controls.AddRange(new Control[] { lblCoefficient, this.numCoefficient });
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>
        /// Z キャリブレーションに掛ける係数
        /// </summary>
        public double Coefficient
        {
            get { return (double)this.numCoefficient.Value; }
            // Clamps before assigning, because NumericUpDown throws on out-of-range values: 0
            // becomes 0.0001 and 5000 becomes 1000.
            set { this.numCoefficient.Value = Math.Max(this.numCoefficient.Minimum, Math.Min(this.numCoefficient.Maximum, (decimal)value)); }
        }
    }
}
