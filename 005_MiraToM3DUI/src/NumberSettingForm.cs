/*
 * A dialog with drop-down lists for the XY and Z units and a decimal-digits box. It implements
 * INumberSettingForm by exposing the lists as plain ComboBox and the digits through a
 * ValuedCommandComponent. This form adds no items to either list; whoever holds ComboBoxXYUnit and
 * ComboBoxZUnit fills them.
 */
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
            // The column lives in a fill panel that is added before the OK/Cancel strip, so the
            // bottom strip docks first and the content fills the rest.
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            this.cmbXYUnit = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            this.cmbZUnit = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            // Whole numbers from 0 to 10.
            NumericUpDown nudDecimalDigits = PaletteLayout.Number(0, 10, 0);
            PaletteLayout.Row(column, "XY unit", this.cmbXYUnit);
            PaletteLayout.Row(column, "Z unit", this.cmbZUnit);
            PaletteLayout.Row(column, "Decimal digits", nudDecimalDigits);
            // Set to the same 0 to 10 range as the box, so the component and the control agree.
            this.decimalDigitsCommand.Minimum = 0;
            this.decimalDigitsCommand.Maximum = 10;
            this.decimalDigitsCommand.Add(nudDecimalDigits);

            this.Controls.Add(content);
            // Must come after the content panel is added so the docking order above holds.
            PaletteLayout.OkCancelButtons(this);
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
