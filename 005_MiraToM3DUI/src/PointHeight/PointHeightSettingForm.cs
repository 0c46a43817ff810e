/*
 * A dialog for point-height result labels: background colour, selected background colour, a text
 * format control, and OK, Cancel and Apply. OK and Cancel close the dialog through DialogResult.
 * Apply has no DialogResult, so it leaves the dialog open; it is wired only to applyCommand, which
 * callers reach through ApplyCommand to act on the current values. The properties hand out the
 * controls themselves, not copies of their values.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.PointHeight
{
    /// <summary>
    /// ポイント高さ計測の設定ダイアログ：結果ラベルの背景色、選択時の背景色、文字の書式と、
    /// OK／キャンセル／適用
    /// </summary>
    public class PointHeightSettingForm : Form
    {
        private readonly ColorComboBoxCtrl cmbBackColor;
        private readonly ColorComboBoxCtrl cmbSelectedBackColor;
        private readonly TextPropertySettingCtrl textPropertySettingCtrl;
        /// <summary>
        /// The single command behind the Apply button.
        /// </summary>
        private readonly CommandComponent applyCommand = new CommandComponent();

        public PointHeightSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 240));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            this.cmbBackColor = new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
            this.cmbSelectedBackColor = new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
            // Given a fixed size because it is added straight to the column rather than through
            // Row, so it gets no caption.
            this.textPropertySettingCtrl = new TextPropertySettingCtrl { Size = new Size(280, 100) };
            PaletteLayout.Row(column, "Back color", this.cmbBackColor);
            PaletteLayout.Row(column, "Selected back color", this.cmbSelectedBackColor);
            column.Controls.Add(this.textPropertySettingCtrl);

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            // With no DialogResult, pressing Apply does not close the form.
            Button btnApply = new Button { Text = "Apply", Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With right-to-left flow, the first control added sits rightmost, giving OK, Cancel,
            // Apply from left to right.
            buttons.Controls.AddRange(new Control[] { btnApply, btnCancel, btnOK });
            this.applyCommand.Add(btnApply);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // Content is added before the bottom-docked buttons, so the button strip docks first
            // and the content fills what is left.
            this.Controls.Add(content);
            this.Controls.Add(buttons);
        }

        /// <summary>結果ラベルの背景色</summary>
        public ColorComboBoxCtrl BackColorComboBox
        {
            get { return this.cmbBackColor; }
        }

        /// <summary>選択された結果ラベルの背景色</summary>
        public ColorComboBoxCtrl SelectedBackColorComboBox
        {
            get { return this.cmbSelectedBackColor; }
        }

        /// <summary>結果ラベルの文字の書式</summary>
        public TextPropertySettingCtrl TextPropertySettingCtrl
        {
            get { return this.textPropertySettingCtrl; }
        }

        /// <summary>適用（閉じずに設定を反映する）</summary>
        public CommandComponent ApplyCommand
        {
            get { return this.applyCommand; }
        }
    }
}
