using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 数値表示の設定ダイアログ：XYとZの単位、小数点以下の桁数
    /// </summary>
    public class NumberSettingForm : Form, INumberSettingForm
    {
        private readonly CustomControls.CustomComboBox cmbXYUnit;
        private readonly CustomControls.CustomComboBox cmbZUnit;
        private readonly ValuedCommandComponent decimalDigitsCommand = new ValuedCommandComponent();

        public NumberSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 160));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            this.cmbXYUnit = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            this.cmbZUnit = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            NumericUpDown nudDecimalDigits = PaletteLayout.Number(0, 10, 0);
            PaletteLayout.Row(column, "XY unit", this.cmbXYUnit);
            PaletteLayout.Row(column, "Z unit", this.cmbZUnit);
            PaletteLayout.Row(column, "Decimal digits", nudDecimalDigits);
            this.decimalDigitsCommand.Minimum = 0;
            this.decimalDigitsCommand.Maximum = 10;
            this.decimalDigitsCommand.Add(nudDecimalDigits);

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(content);
            this.Controls.Add(buttons);
        }

        public ComboBox ComboBoxXYUnit
        {
            get { return this.cmbXYUnit; }
        }

        public ComboBox ComboBoxZUnit
        {
            get { return this.cmbZUnit; }
        }

        public ValuedCommandComponent DecimalDigitsCommand
        {
            get { return this.decimalDigitsCommand; }
        }
    }
}
