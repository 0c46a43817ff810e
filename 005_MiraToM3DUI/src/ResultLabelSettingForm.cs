/*
 * Builds the shared frame of a measurement settings dialog: a column for drawing-setting controls,
 * the result label's back colour, selected back colour and text format, and OK, Cancel and Apply
 * buttons. A derived class calls AddSetting for each of its own controls and then
 * AddLabelSettings, so the label rows always come after its settings in the column. OK and Cancel
 * close the dialog through DialogResult. Apply has no DialogResult, so it leaves the dialog open;
 * its button is registered with applyCommand, which callers reach through ApplyCommand.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 計測の設定ダイアログの共通部分：描画設定の部品を並べる欄、結果ラベルの背景色・選択時の
    /// 背景色・文字の書式、OK／キャンセル／適用
    /// </summary>
    public class ResultLabelSettingForm : Form
    {
        /// <summary>
        /// Both AddSetting and AddLabelSettings append here, so the rows appear in the order those
        /// calls are made.
        /// </summary>
        private readonly FlowLayoutPanel column;
        private readonly ColorComboBoxCtrl cmbLabelBackColor;
        private readonly ColorComboBoxCtrl cmbLabelSelectedBackColor;
        private readonly TextPropertySettingCtrl labelTextPropertySettingCtrl;
        private readonly CommandComponent applyCommand = new CommandComponent();

        public ResultLabelSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(360, 560));
            Panel content = new Panel { Dock = DockStyle.Fill };
            this.column = PaletteLayout.Column(content);
            // Both back-colour boxes get the same StandardColors table and ColorColumn value, so
            // they offer the same choices.
            this.cmbLabelBackColor = new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
            this.cmbLabelSelectedBackColor = new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
            // It is created here but is shown only once AddLabelSettings adds it to the column.
            this.labelTextPropertySettingCtrl = new TextPropertySettingCtrl { Size = new Size(320, 100) };

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            Button btnApply = new Button { Text = "Apply", Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With RightToLeft flow the first control added sits at the right edge, so left to
            // right the row reads OK, Cancel, Apply.
            buttons.Controls.AddRange(new Control[] { btnApply, btnCancel, btnOK });
            this.applyCommand.Add(btnApply);
            // Enter presses OK and Esc presses Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // The Fill panel goes in before the Bottom-docked button row; docking lays out
            // later-added controls first, so the buttons take their strip and the content fills
            // the rest instead of running under them.
            this.Controls.Add(content);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// 描画設定の部品を見出し付きで追加し、その部品を返します。
        /// </summary>
        protected T AddSetting<T>(string caption, T control) where T : Control
        {
            // Each call adds two children to the column: a caption label, then the control itself.
            this.column.Controls.Add(new Label { Text = caption, AutoSize = true });
            this.column.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// 結果ラベルの欄を最後に追加します（派生クラスが描画設定を追加した後に呼びます）。
        /// </summary>
        protected void AddLabelSettings()
        {
            PaletteLayout.Row(this.column, "Label back color", this.cmbLabelBackColor);
            PaletteLayout.Row(this.column, "Selected label back color", this.cmbLabelSelectedBackColor);
            this.column.Controls.Add(this.labelTextPropertySettingCtrl);
        }

        /// <summary>結果ラベルの背景色</summary>
        public ColorComboBoxCtrl LabelBackColorComboBox
        {
            // These getters return the live controls, so callers set and read the label values on
            // them directly.
            get { return this.cmbLabelBackColor; }
        }

        /// <summary>選択された結果ラベルの背景色</summary>
        public ColorComboBoxCtrl LabelSelectedBackColorComboBox
        {
            get { return this.cmbLabelSelectedBackColor; }
        }

        /// <summary>結果ラベルの文字の書式</summary>
        public TextPropertySettingCtrl LabelTextPropertySettingCtrl
        {
            get { return this.labelTextPropertySettingCtrl; }
        }

        /// <summary>適用（閉じずに設定を反映する）</summary>
        public CommandComponent ApplyCommand
        {
            get { return this.applyCommand; }
        }
    }
}
