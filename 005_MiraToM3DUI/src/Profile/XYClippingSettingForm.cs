/*
 * Builds a dialog with four numeric rows (X, Y, width, height) and a unit row, in the order the
 * constructor adds them. Each number box is bound to a command component, which the caller reads
 * through the matching property. Beside each number is a label that only the caller fills, through
 * the write-only Src setters. The unit label is also set from outside. PaletteLayout adds the
 * OK/Cancel buttons after the content panel.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// XYクリッピング範囲の設定ダイアログ：中心のX・Y、幅と高さ (表示は校正単位、括弧内は元の画素値)
    /// </summary>
    public class XYClippingSettingForm : Form
    {
        /// <summary>
        /// Each command component owns one NumericUpDown, attached in AddRow, and callers reach it
        /// through the matching property to use its value.
        /// </summary>
        private readonly FunctionalValuedCommandComponent xCommand = new FunctionalValuedCommandComponent();
        private readonly FunctionalValuedCommandComponent yCommand = new FunctionalValuedCommandComponent();
        private readonly FunctionalValuedCommandComponent widthCommand = new FunctionalValuedCommandComponent();
        private readonly FunctionalValuedCommandComponent heightCommand = new FunctionalValuedCommandComponent();
        /// <summary>
        /// Side labels for the source pixel values stay empty until the matching Src setter assigns
        /// text.
        /// </summary>
        private readonly Label lblSrcX = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblSrcY = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblSrcWidth = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblSrcHeight = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };

        public XYClippingSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 190));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            this.AddRow(column, "X", this.xCommand, this.lblSrcX);
            this.AddRow(column, "Y", this.yCommand, this.lblSrcY);
            this.AddRow(column, "Width", this.widthCommand, this.lblSrcWidth);
            this.AddRow(column, "Height", this.heightCommand, this.lblSrcHeight);
            PaletteLayout.Row(column, "Unit", this.lblUnit);

            this.Controls.Add(content);
            PaletteLayout.OkCancelButtons(this);
        }

        private void AddRow(FlowLayoutPanel column, string caption, FunctionalValuedCommandComponent command, Label source)
        {
            // Every row uses the same arguments, so changing them here changes all four rows
            // together.
            NumericUpDown number = PaletteLayout.Number(0, 100000, 0);
            // Registering the box with the command links the on-screen value to the command the
            // caller reads through the property.
            command.Add(number);
            PaletteLayout.Row(column, caption, number, source);
        }

        public FunctionalValuedCommandComponent XCommand
        {
            get { return this.xCommand; }
        }

        public FunctionalValuedCommandComponent YCommand
        {
            get { return this.yCommand; }
        }

        public FunctionalValuedCommandComponent WidthCommand
        {
            get { return this.widthCommand; }
        }

        public FunctionalValuedCommandComponent HeightCommand
        {
            get { return this.heightCommand; }
        }

        /// <summary>校正単位の表示</summary>
        public string UnitString
        {
            // These setters are write-only, and the label is the only store, so the text cannot be
            // read back through the form.
            set { this.lblUnit.Text = value; }
        }

        /// <summary>中心Xの元の画素値の表示</summary>
        public string SrcX
        {
            set { this.lblSrcX.Text = value; }
        }

        /// <summary>中心Yの元の画素値の表示</summary>
        public string SrcY
        {
            set { this.lblSrcY.Text = value; }
        }

        /// <summary>幅の元の画素値の表示</summary>
        public string SrcWidth
        {
            set { this.lblSrcWidth.Text = value; }
        }

        /// <summary>高さの元の画素値の表示</summary>
        public string SrcHeight
        {
            set { this.lblSrcHeight.Text = value; }
        }
    }
}
