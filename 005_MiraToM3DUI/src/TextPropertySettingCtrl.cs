/*
 * Builds a fixed panel of three input controls for text format (a font list, a size spinner and a
 * color swatch list) in one layout column, and hands the controls themselves to callers. The color
 * list takes its swatches from the shared StandardColors table. Callers read and set values and
 * hook events on the controls through the three getters, which return the same instances for the
 * life of this control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 文字の書式（フォント、サイズ、色）を設定する部品の組
    /// </summary>
    public class TextPropertySettingCtrl : UserControl
    {
        /// <summary>
        /// 色の選択肢（点の描画設定と同じ色見本）
        /// </summary>
        internal static readonly Color[] StandardColors =
        {
            Color.Black,
            Color.FromArgb(64, 0, 0),
            Color.FromArgb(128, 64, 64),
            Color.FromArgb(64, 64, 0),
            Color.FromArgb(0, 64, 0),
            Color.FromArgb(0, 64, 64),
            Color.FromArgb(0, 0, 64),
            Color.FromArgb(64, 0, 64),
            Color.FromArgb(64, 64, 64),
            Color.Maroon,
            Color.FromArgb(128, 64, 0),
            Color.Olive,
            Color.Green,
            Color.Teal,
            Color.Navy,
            Color.Purple,
            Color.Gray,
            Color.FromArgb(192, 0, 0),
            Color.FromArgb(192, 64, 0),
            Color.FromArgb(192, 192, 0),
            Color.FromArgb(0, 192, 0),
            Color.FromArgb(0, 192, 192),
            Color.FromArgb(0, 0, 192),
            Color.FromArgb(192, 0, 192),
            Color.Silver,
            Color.Red,
            Color.FromArgb(255, 128, 0),
            Color.Yellow,
            Color.Lime,
            Color.Aqua,
            Color.Blue,
            Color.Magenta,
            Color.FromArgb(224, 224, 224),
            Color.FromArgb(255, 128, 128),
            Color.FromArgb(255, 192, 128),
            Color.FromArgb(255, 255, 128),
            Color.FromArgb(128, 255, 128),
            Color.FromArgb(128, 255, 255),
            Color.FromArgb(128, 128, 255),
            Color.FromArgb(255, 128, 255),
            Color.White,
            Color.FromArgb(255, 192, 192),
            Color.FromArgb(255, 224, 192),
            Color.FromArgb(255, 255, 192),
            Color.FromArgb(192, 255, 192),
            Color.FromArgb(192, 255, 255),
            Color.FromArgb(192, 192, 255),
            Color.FromArgb(255, 192, 255)
        };

        /// <summary>
        /// Each control is created once in the constructor and never replaced, so a handler
        /// attached through a getter stays attached.
        /// </summary>
        private readonly FontComboBox cmbFont;
        private readonly NumericUpDown nudSize;
        private readonly ColorComboBoxCtrl cmbColor;

        public TextPropertySettingCtrl()
        {
            // The column is obtained before the controls are made; each later Row call passes this
            // column with one label and one control.
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.cmbFont = new FontComboBox { Width = 160 };
            this.nudSize = PaletteLayout.Number(1, 200, 1);
            // Starts the spinner at 9; NumericUpDown throws if a value lies outside its Minimum
            // and Maximum.
            this.nudSize.Value = 9;
            // StandardColors holds 48 entries, so a ColorColumn of 8 splits it evenly into 6
            // groups of 8.
            this.cmbColor = new ColorComboBoxCtrl { ColorArray = StandardColors, ColorColumn = 8 };
            PaletteLayout.Row(column, "Font", this.cmbFont);
            PaletteLayout.Row(column, "Size", this.nudSize);
            PaletteLayout.Row(column, "Color", this.cmbColor);
        }

        /// <summary>
        /// Exposes the control itself, not a copy of its value, so reading the chosen font goes
        /// through this instance.
        /// </summary>
        public FontComboBox FontComboBox
        {
            get { return this.cmbFont; }
        }

        public NumericUpDown SizeNumericUpDown
        {
            get { return this.nudSize; }
        }

        public ColorComboBoxCtrl ColorComboBox
        {
            get { return this.cmbColor; }
        }
    }
}
