/*
 * Modal dialog with four numeric fields for the start and end pixel coordinates of a profile line.
 * The caller sets ImageSize to bound the fields, then writes and reads the points through Start
 * and End, which cast between decimal and int.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルラインの位置設定ダイアログ。線の始点と終点を画像のピクセル座標で入力します。
    /// </summary>
    public class ProfileLineLocationSettingForm : Form
    {
        private readonly NumericUpDown startX = PaletteLayout.Number(0, 0, 0);
        private readonly NumericUpDown startY = PaletteLayout.Number(0, 0, 0);
        private readonly NumericUpDown endX = PaletteLayout.Number(0, 0, 0);
        private readonly NumericUpDown endY = PaletteLayout.Number(0, 0, 0);

        public ProfileLineLocationSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 120));
            // The fill column comes first, so the button row docked below takes its own strip.
            FlowLayoutPanel column = PaletteLayout.Column(this);
            PaletteLayout.Row(column, "Start", startX, startY);
            PaletteLayout.Row(column, "End", endX, endY);
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>画像の大きさ。座標はその内側 (0 から幅-1、高さ-1) に限られます。</summary>
        public Size ImageSize
        {
            set
            {
                // ImageSize must be assigned before Start or End, because NumericUpDown.Value
                // throws ArgumentOutOfRangeException outside Minimum..Maximum. For a 640 by 480
                // image, the X maxima become 639 and the Y maxima 479.
                startX.Maximum = endX.Maximum = value.Width - 1;
                startY.Maximum = endY.Maximum = value.Height - 1;
            }
        }

        /// <summary>線の始点 (ピクセル)</summary>
        public Point Start
        {
            get { return new Point((int)startX.Value, (int)startY.Value); }
            set { startX.Value = value.X; startY.Value = value.Y; }
        }

        /// <summary>線の終点 (ピクセル)</summary>
        public Point End
        {
            get { return new Point((int)endX.Value, (int)endY.Value); }
            set { endX.Value = value.X; endY.Value = value.Y; }
        }
    }
}
