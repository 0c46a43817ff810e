/*
 * Shows progress in a fixed-border dialog with no control box. Pressing Cancel, by hand or through
 * PerformClickCancelButton, only raises Canceled, and whoever listens must close the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 処理の進捗（0～100）を表示し、中止を受け付けるダイアログ。中止ボタンはCanceledを発生させ、
    /// ダイアログを閉じるのは呼び出し側です。
    /// </summary>
    public class ProgressForm : Form, IProgressForm
    {
        private readonly ProgressBar prgProgress;
        private readonly Button btnCancel;

        public ProgressForm()
        {
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 80);
            this.prgProgress = new ProgressBar { Minimum = 0, Maximum = 100, Bounds = new Rectangle(12, 12, 296, 20) };
            this.btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(233, 44, 75, 25), UseVisualStyleBackColor = true };
            // The null-conditional invoke means a click with no subscribers does nothing.
            this.btnCancel.Click += (sender, e) => this.Canceled?.Invoke(this, EventArgs.Empty);
            this.Controls.Add(this.prgProgress);
            this.Controls.Add(this.btnCancel);
        }

        /// <summary>
        /// 中止ボタンが押された
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// 進捗（0～100）。範囲外の値は範囲に収めます。
        /// </summary>
        public int Progress
        {
            get { return this.prgProgress.Value; }
            // The value is clamped to the bar's range before it is assigned, since ProgressBar
            // throws on out-of-range values; for example, 130 becomes 100 and -5 becomes 0.
            set { this.prgProgress.Value = Math.Min(Math.Max(value, this.prgProgress.Minimum), this.prgProgress.Maximum); }
        }

        /// <summary>
        /// 中止ボタンを押します。
        /// </summary>
        public void PerformClickCancelButton()
        {
            // PerformClick runs the same Click handler, so Canceled fires just as it does for a
            // real click.
            this.btnCancel.PerformClick();
        }
    }
}
