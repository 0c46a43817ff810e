/*
 * Builds the height-scale palette. It holds the Z ratio with a manual toggle and a reset button,
 * the top and bottom height bounds, an auto-adjust button with a fixed toggle, and a color bar
 * with a unit label. BindCommands hands the seven inputs to a RatioZCommandSet. The color bar and
 * unit label belong to no command and change only through SetHeightPseudoColor and SetHeightUnit.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の高さ倍率（Z比率）のパレット：倍率、自動／手動、リセット、事前クリップの上限・下限、
    /// 自動調整、自動／現在、高さの色見本と単位
    /// </summary>
    public class RatioZControl : UserControl, IRatioZControl, IControlPalette
    {
        private readonly CustomControls.CustomNumericUpDown nudRatioZ;
        private readonly CheckBox chkManualRatioZ;
        private readonly Button btnReset;
        private readonly CustomControls.CustomNumericUpDown nudRangeTop;
        private readonly CustomControls.CustomNumericUpDown nudRangeBottom;
        private readonly Button btnAutoAdjustment;
        private readonly CheckBox chkFixed;
        private readonly ColorBar colorBar;
        private readonly Label lblHeightUnit;

        public RatioZControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.nudRatioZ = PaletteLayout.Number(0, 100000, 2);
            this.chkManualRatioZ = PaletteLayout.CheckBox("Manual");
            this.btnReset = PaletteLayout.Button("Reset");
            // The two height-bound inputs get decimal.MinValue and decimal.MaxValue as their first
            // two arguments. The Z ratio input gets 0 and 100000 instead.
            this.nudRangeTop = PaletteLayout.Number(decimal.MinValue, decimal.MaxValue, 3);
            this.nudRangeBottom = PaletteLayout.Number(decimal.MinValue, decimal.MaxValue, 3);
            this.btnAutoAdjustment = PaletteLayout.Button("Auto");
            this.chkFixed = PaletteLayout.CheckBox("Fixed");
            this.colorBar = new ColorBar { Size = new Size(160, 16) };
            this.lblHeightUnit = new Label { AutoSize = true };
            PaletteLayout.Row(column, "Z ratio", this.nudRatioZ, this.chkManualRatioZ, this.btnReset);
            // The captions for the height-bound rows come from the MeasurementItemNames resources,
            // not from literals, so they match the names used for the measurement items.
            PaletteLayout.Row(column, MeasurementItemNames.MaxHeight, this.nudRangeTop);
            PaletteLayout.Row(column, MeasurementItemNames.MinHeight, this.nudRangeBottom);
            PaletteLayout.Row(column, null, this.btnAutoAdjustment, this.chkFixed);
            PaletteLayout.Row(column, null, this.colorBar, this.lblHeightUnit);
        }

        /// <summary>
        /// 高さの色見本を設定します。
        /// </summary>
        public void SetHeightPseudoColor(PseudoColors pseudoColor, Color[] pseudoColorPalette)
        {
            // Passes both arguments to the color bar unchanged. The bar is private and bound to no
            // command, so this method is the only way its colors change.
            this.colorBar.SetPseudoColor(pseudoColor, pseudoColorPalette);
        }

        /// <summary>
        /// 高さの単位を設定します。
        /// </summary>
        public void SetHeightUnit(string unit)
        {
            // Replaces the label text. The label is auto-sized, so a longer unit widens the last
            // row.
            this.lblHeightUnit.Text = unit;
        }

        internal void BindCommands(RatioZCommandSet _commands)
        {
            _commands.RatioZCommand.Add(this.nudRatioZ);
            _commands.ManualRatioZCommand.Add(this.chkManualRatioZ);
            _commands.ResetCommand.Add(this.btnReset);
            _commands.ZAxisRangeTopCommand.Add(this.nudRangeTop);
            _commands.ZAxisRangeBottomCommand.Add(this.nudRangeBottom);
            _commands.AutoAdjustmentCommand.Add(this.btnAutoAdjustment);
            _commands.FixedCommand.Add(this.chkFixed);
        }
    }
}
