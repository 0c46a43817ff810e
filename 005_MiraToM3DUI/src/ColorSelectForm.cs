/*
 * Dialog that edits one colour: clicking the bordered panel opens a full ColorDialog seeded with
 * the panel's colour, and only OK copies the choice back. The panel's BackColor is the only
 * storage, so Color reads and writes it directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 色選択のダイアログ。見本の色をクリックすると色の選択画面を開く
    /// </summary>
    public class ColorSelectForm : Form
    {
        private readonly Panel pnlColor;

        public ColorSelectForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 90));
            Label lblColor = new Label { Text = "Color", AutoSize = true, Location = new Point(12, 16) };
            this.pnlColor = new Panel { BorderStyle = BorderStyle.FixedSingle, Location = new Point(160, 12), Size = new Size(80, 22), Cursor = Cursors.Hand };
            this.pnlColor.Click += (sender, e) =>
            {
                using (ColorDialog dialog = new ColorDialog { Color = this.pnlColor.BackColor, FullOpen = true })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        this.pnlColor.BackColor = dialog.Color;
                    }
                }
            };
            this.Controls.AddRange(new Control[] { lblColor, this.pnlColor });
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>
        /// 選択した色
        /// </summary>
        public Color Color
        {
            // Setting Color before showing the form also sets the colour the ColorDialog opens
            // with.
            get { return this.pnlColor.BackColor; }
            set { this.pnlColor.BackColor = value; }
        }
    }
}
