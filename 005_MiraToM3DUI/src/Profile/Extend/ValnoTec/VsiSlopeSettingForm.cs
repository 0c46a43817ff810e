/*
 * Lets the user type a Vsi slope angle as free text, paste a copied angle, and confirm or cancel.
 * The buttons are bound to CommandComponents instead of raising events. The OK button has no
 * DialogResult, so clicking it does not close the form by itself; the handler of OKCommand decides
 * whether to close, for example after checking the angle.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    /// <summary>
    /// 摩耗量計測（Vsi）の傾き設定ダイアログ：角度の入力、コピーした角度の貼り付け、
    /// OK／キャンセル。閉じるのはコマンドの受け手が行います。
    /// </summary>
    public class VsiSlopeSettingForm : Form
    {
        private readonly TextBox txtAngle;
        private readonly CommandComponent okCommand = new CommandComponent();
        private readonly CommandComponent cancelCommand = new CommandComponent();
        private readonly CommandComponent pasteCommand = new CommandComponent();

        public VsiSlopeSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 90));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            // The angle stays a string here. Any parsing and range check is left to whoever
            // handles OKCommand.
            this.txtAngle = new TextBox { Width = 100 };
            Button btnPaste = PaletteLayout.Button("Paste");
            PaletteLayout.Row(column, "Angle [deg]", this.txtAngle, btnPaste);

            Button btnOK = new Button { Text = "OK", Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            this.okCommand.Add(btnOK);
            this.cancelCommand.Add(btnCancel);
            this.pasteCommand.Add(btnPaste);
            // Pressing Enter clicks this button, so it also goes through OKCommand rather than
            // closing the form directly.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(content);
            this.Controls.Add(buttons);
        }

        /// <summary>入力された角度（文字列）</summary>
        public string Angle
        {
            get { return this.txtAngle.Text; }
            set { this.txtAngle.Text = value; }
        }

        /// <summary>OK</summary>
        public CommandComponent OKCommand
        {
            get { return this.okCommand; }
        }

        /// <summary>キャンセル</summary>
        public CommandComponent CancelCommand
        {
            get { return this.cancelCommand; }
        }

        /// <summary>コピーした角度の貼り付け</summary>
        public CommandComponent PasteCommand
        {
            get { return this.pasteCommand; }
        }
    }
}
