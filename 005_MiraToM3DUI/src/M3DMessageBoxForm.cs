/*
 * A dialog used like MessageBox. The shorter constructors fill in an empty caption, OK only and
 * the first button as default, then defer to the four-argument constructor. That constructor maps
 * the button choice to a list of DialogResult values and creates one button per result, labelled
 * with the enum name. It then picks the accept and cancel buttons and sizes the form to the text.
 * Any button closes the form with its own DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// アプリケーションのメッセージボックス。MessageBox と同じくテキスト、キャプション、ボタンと既定のボタンを取り、押されたボタンを DialogResult で返す
    /// </summary>
    public class M3DMessageBoxForm : Form
    {
        public M3DMessageBoxForm(string text)
            : this(text, string.Empty)
        {
        }

        public M3DMessageBoxForm(string text, string caption)
            : this(text, caption, MessageBoxButtons.OK)
        {
        }

        public M3DMessageBoxForm(string text, string caption, MessageBoxButtons buttons)
            : this(text, caption, buttons, MessageBoxDefaultButton.Button1)
        {
        }

        public M3DMessageBoxForm(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // Dialog sets the title to the product name; the caption then replaces it, so an empty
            // caption leaves the title empty.
            PaletteLayout.Dialog(this, new Size(360, 120));
            this.Text = caption;
            // A maximum size of 600 by 0 wraps the text at 600 pixels with no height limit.
            Label lblText = new Label { Text = text, AutoSize = true, MaximumSize = new Size(600, 0), Location = new Point(12, 16) };

            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                // Covers OK and any value not listed above.
                default: results = new[] { DialogResult.OK }; break;
            }
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button[] buttonControls = new Button[results.Length];
            // Runs backwards because right-to-left flow places the first button added at the far
            // right, so Yes/No/Cancel reads Yes, No, Cancel from left to right.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                buttonControls[i] = new Button { Text = results[i].ToString(), DialogResult = results[i], Width = 75 };
                panel.Controls.Add(buttonControls[i]);
            }
            // Button3 gives 2, Button2 gives 1 and anything else 0; the index is clamped below.
            // For example, Button3 with YesNo gives 2, clamped to 1, so No becomes the default.
            int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            this.AcceptButton = buttonControls[System.Math.Min(defaultIndex, buttonControls.Length - 1)];
            // Escape closes with Cancel (or the only button), as MessageBox does; Yes/No and
            // Abort/Retry/Ignore have no Cancel, so there Escape does nothing.
            foreach (Button button in buttonControls)
            {
                if (button.DialogResult == DialogResult.Cancel || buttonControls.Length == 1)
                {
                    this.CancelButton = button;
                }
            }
            this.Controls.Add(lblText);
            this.Controls.Add(panel);
            // Starts with focus on the default button.
            this.ActiveControl = (Button)this.AcceptButton;
            // The width is at least 360 or the text width plus 24, and the height is the text plus
            // 32 plus the 34-pixel button strip. For example, text 200 by 40 gives 360 by 106.
            this.ClientSize = new Size(System.Math.Max(360, lblText.PreferredSize.Width + 24), lblText.PreferredSize.Height + 32 + panel.Height);
        }
    }
}
