/*
 * Builds a dialog with a single numeric box for the display scale in percent, where 0 means
 * automatic. ApplicationScale reads the box and clamps values written to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// アプリケーションの表示倍率のダイアログ。倍率は百分率 (150 で 1.5 倍)、0 は自動 (画面の高さから決める)
    /// </summary>
    public class ApplicationScaleForm : Form
    {
        private readonly NumericUpDown numScale;

        public ApplicationScaleForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 90));
            Label lblScale = new Label { Text = "Scale (%, 0 = auto)", AutoSize = true, Location = new Point(12, 16) };
            // Range 0 to 400 in steps of 25. Step 25 affects only the arrows; typed values in
            // between are accepted.
            this.numScale = new NumericUpDown { Minimum = 0, Maximum = 400, Increment = 25, Location = new Point(160, 12), Width = 80 };
            this.Controls.AddRange(new Control[] { lblScale, this.numScale });
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>
        /// 表示倍率 (百分率、0 は自動)
        /// </summary>
        public int ApplicationScale
        {
            get { return (int)this.numScale.Value; }
            // NumericUpDown.Value throws outside Minimum..Maximum, so the value is clamped first.
            // For example, 500 becomes 400 and -10 becomes 0.
            set { this.numScale.Value = Math.Max(this.numScale.Minimum, Math.Min(this.numScale.Maximum, value)); }
        }
    }
}
