/*
 * Builds a fixed dialog of conditions for reading a BIN file: an X and a Y calibration box, each
 * followed by a unit label, four radio buttons for the image origin, and OK/Cancel. The numeric
 * boxes and radio buttons are handed to command components, and callers set and read the values
 * through the three command properties rather than through the controls. The form holds no values
 * of its own, and the unit labels show whatever CalibratinUnit last set.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.FileIO
{
    /// <summary>
    /// BIN ファイル読込み条件の設定ダイアログ：X・Y のキャリブレーション (単位はファイルの XY 単位) と
    /// 画像の原点の位置
    /// </summary>
    public class BinFileConditionSettingsForm : Form
    {
        /// <summary>
        /// Bound to the X box in the constructor; callers reach the X value only through this
        /// component.
        /// </summary>
        private readonly DecimalValuedCommandComponent xCalibrationValueCommand = new DecimalValuedCommandComponent();
        private readonly DecimalValuedCommandComponent yCalibrationValueCommand = new DecimalValuedCommandComponent();
        /// <summary>
        /// Keeps the pairing between each origin radio button and its ImageDataOrigin value.
        /// </summary>
        private readonly SelectedCommandComponent<ImageDataOrigin> originCommand = new SelectedCommandComponent<ImageDataOrigin>();
        /// <summary>
        /// The top margin of 6 matches the caption labels made by PaletteLayout.Row, so the unit
        /// text lines up with the row caption.
        /// </summary>
        private readonly Label lblXUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblYUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };

        public BinFileConditionSettingsForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 250));

            FlowLayoutPanel column = PaletteLayout.Column(this);
            // Accepts 0 up to 999.999 and shows three decimal places.
            NumericUpDown numX = PaletteLayout.Number(0m, 999.999m, 3);
            NumericUpDown numY = PaletteLayout.Number(0m, 999.999m, 3);
            this.xCalibrationValueCommand.Add(numX);
            this.yCalibrationValueCommand.Add(numY);
            PaletteLayout.Row(column, "X", numX, this.lblXUnit);
            PaletteLayout.Row(column, "Y", numY, this.lblYUnit);

            RadioButton radTopLeft = PaletteLayout.RadioButton("Top left");
            RadioButton radBottomLeft = PaletteLayout.RadioButton("Bottom left");
            RadioButton radTopRight = PaletteLayout.RadioButton("Top right");
            RadioButton radBottomRight = PaletteLayout.RadioButton("Bottom right");
            // Buttons and values pair by position: first to TopLeft, second to BottomLeft, third
            // to TopRight, fourth to BottomRight. This order differs from the rows below, so keep
            // both lists in step when changing either.
            this.originCommand.AddControl(new RadioButton[] { radTopLeft, radBottomLeft, radTopRight, radBottomRight },
                ImageDataOrigin.TopLeft, ImageDataOrigin.BottomLeft, ImageDataOrigin.TopRight, ImageDataOrigin.BottomRight);
            // The two rows form a 2x2 grid with the top corners first; the second row has a null
            // caption, so it gets no label.
            PaletteLayout.Row(column, "Origin", radTopLeft, radTopRight);
            PaletteLayout.Row(column, null, radBottomLeft, radBottomRight);

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            PaletteLayout.Row(column, null, btnOK, btnCancel);
            // Enter closes with OK and Escape with Cancel through DialogResult; the form itself
            // does no checking.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        /// <summary>キャリブレーションの単位 (両方の値の後ろに表示)</summary>
        public string CalibratinUnit
        {
            // Set-only; the same text goes to both labels because X and Y share one unit.
            set
            {
                this.lblXUnit.Text = value;
                this.lblYUnit.Text = value;
            }
        }

        public DecimalValuedCommandComponent XCalibrationValueCommand
        {
            get { return this.xCalibrationValueCommand; }
        }

        public DecimalValuedCommandComponent YCalibrationValueCommand
        {
            get { return this.yCalibrationValueCommand; }
        }

        public SelectedCommandComponent<ImageDataOrigin> OriginCommand
        {
            get { return this.originCommand; }
        }
    }
}
