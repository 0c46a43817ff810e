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
            this.numCoefficient = new NumericUpDown { Minimum = 0.0001m, Maximum = 1000m, DecimalPlaces = 4, Increment = 0.0001m, Location = new Point(160, 12), Width = 100 };
            this.Controls.AddRange(new Control[] { lblCoefficient, this.numCoefficient });
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Z キャリブレーションに掛ける係数
        /// </summary>
        public double Coefficient
        {
            get { return (double)this.numCoefficient.Value; }
            set { this.numCoefficient.Value = Math.Max(this.numCoefficient.Minimum, Math.Min(this.numCoefficient.Maximum, (decimal)value)); }
        }
    }
}
