/*
 * Edits the positive and negative effective values and the unit they are given in. SetUnitList
 * must be called before EffectiveValueUnit is set, because the unit is picked from the list items.
 * The caller then shows the dialog and reads the three properties back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    /// <summary>
    /// テーパーゲージの設定ダイアログ：凹凸の有効値（正側・負側）とその単位、OK／キャンセル
    /// </summary>
    public class ExtendSyteVexSettingForm : Form
    {
        private readonly NumericUpDown nudPositive;
        private readonly NumericUpDown nudNegative;
        private readonly ComboBox cmbUnit;

        public ExtendSyteVexSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 150));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            // Both fields get the same bounds, -1000000 to 1000000, so neither side is limited to
            // its own sign.
            this.nudPositive = PaletteLayout.Number(-1000000, 1000000, 3);
            this.nudNegative = PaletteLayout.Number(-1000000, 1000000, 3);
            this.cmbUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
            PaletteLayout.Row(column, "Effective value +", this.nudPositive);
            PaletteLayout.Row(column, "Effective value -", this.nudNegative);
            PaletteLayout.Row(column, "Unit", this.cmbUnit);

            this.Controls.Add(content);
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>単位の選択肢（表示文字列）を設定する。</summary>
        public void SetUnitList(string[] units)
        {
            this.cmbUnit.Items.Clear();
            this.cmbUnit.Items.AddRange(units);
        }

        /// <summary>正側の有効値</summary>
        public double EffectivePositiveValue
        {
            get { return (double)this.nudPositive.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException when the value is outside its
            // range, for example 2000000.0. The cast to decimal throws for NaN or infinity.
            set { this.nudPositive.Value = (decimal)value; }
        }

        /// <summary>負側の有効値</summary>
        public double EffectiveNegativeValue
        {
            get { return (double)this.nudNegative.Value; }
            set { this.nudNegative.Value = (decimal)value; }
        }

        /// <summary>有効値の単位（単位の選択肢の表示文字列）</summary>
        public string EffectiveValueUnit
        {
            // With DropDownList style this text is either one of the list items or empty when
            // nothing is selected.
            get { return this.cmbUnit.Text; }
            // The value selects an item only if it equals one of the strings passed to
            // SetUnitList.
            set { this.cmbUnit.SelectedItem = value; }
        }
    }
}
