/*
 * Builds the area-height settings dialog on top of ResultLabelSettingForm. AddArea is called once
 * for the result area and once for the selected area. Each call adds a paint/no-paint choice, an
 * area colour, a line colour and a line width, binding them to that area's command components and
 * combo boxes. The label settings are added last. The properties expose these components and the
 * base class's label controls so that other code can bind them to stored settings.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.AreaHeight
{
    /// <summary>
    /// 面指定高さ計測の設定ダイアログ：結果領域と選択領域の塗りつぶし（有無と色）、枠線（色と幅）、
    /// および結果ラベル
    /// </summary>
    public class AreaHeightSettingForm : ResultLabelSettingForm
    {
        /// <summary>
        /// Each field is created here or set exactly once in the constructor, so the same instances
        /// are handed out by the properties for the form's whole life.
        /// </summary>
        private readonly SelectedCommandComponent<bool> resultAreaPaintEnabled = new SelectedCommandComponent<bool>();
        private readonly SelectedCommandComponent<bool> selectedAreaPaintEnabled = new SelectedCommandComponent<bool>();
        private readonly ValuedCommandComponent resultLineWidth = new ValuedCommandComponent();
        private readonly ValuedCommandComponent selectedLineWidth = new ValuedCommandComponent();
        private readonly ColorComboBoxCtrl resultAreaColorComboBox;
        private readonly ColorComboBoxCtrl selectedAreaColorComboBox;
        private readonly ColorComboBoxCtrl resultLineColorComboBox;
        private readonly ColorComboBoxCtrl selectedLineColorComboBox;

        public AreaHeightSettingForm()
        {
            // The line-colour box is returned through out, which can fill a readonly field only
            // because this runs in the constructor. The call order also fixes the row order:
            // result rows come first.
            this.resultAreaColorComboBox = this.AddArea("Result area", this.resultAreaPaintEnabled, this.resultLineWidth, out this.resultLineColorComboBox);
            this.selectedAreaColorComboBox = this.AddArea("Selected area", this.selectedAreaPaintEnabled, this.selectedLineWidth, out this.selectedLineColorComboBox);
            // Added after both areas, so the label rows sit below them.
            this.AddLabelSettings();
        }

        /// <summary>
        /// 領域1種類の欄（塗る／塗らない、塗りの色、線の色、線幅）を追加し、塗りの色の部品を返します。
        /// </summary>
        private ColorComboBoxCtrl AddArea(string caption, SelectedCommandComponent<bool> paintEnabled, ValuedCommandComponent lineWidth, out ColorComboBoxCtrl lineColor)
        {
            RadioButton radPaint = PaletteLayout.RadioButton("Paint");
            RadioButton radNoPaint = PaletteLayout.RadioButton("No paint");
            FlowLayoutPanel paint = new FlowLayoutPanel { AutoSize = true };
            paint.Controls.AddRange(new Control[] { radPaint, radNoPaint });
            this.AddSetting(caption, paint);
            // The radios and values are passed in the same order, with Paint listed beside true
            // and No paint beside false.
            paintEnabled.AddControl(new RadioButton[] { radPaint, radNoPaint }, true, false);
            ColorComboBoxCtrl areaColor = this.AddSetting("Area color", new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 });
            lineColor = this.AddSetting("Line color", new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 });
            // The numeric box is created with 1 and 20, and the component below gets the same 1 to
            // 20 range, so both limit the width alike.
            NumericUpDown nudWidth = this.AddSetting("Line width", PaletteLayout.Number(1, 20, 0));
            lineWidth.Minimum = 1;
            lineWidth.Maximum = 20;
            lineWidth.Add(nudWidth);
            return areaColor;
        }

        public SelectedCommandComponent<bool> ResultAreaPaintEnabled
        {
            get { return this.resultAreaPaintEnabled; }
        }

        public SelectedCommandComponent<bool> SelectedAreaPaintEnabled
        {
            get { return this.selectedAreaPaintEnabled; }
        }

        public ColorComboBoxCtrl ResultAreaColorComboBox
        {
            get { return this.resultAreaColorComboBox; }
        }

        public ColorComboBoxCtrl SelectedAreaColorComboBox
        {
            get { return this.selectedAreaColorComboBox; }
        }

        public ColorComboBoxCtrl ResultLineColorComboBox
        {
            get { return this.resultLineColorComboBox; }
        }

        public ColorComboBoxCtrl SelectedLineColorComboBox
        {
            get { return this.selectedLineColorComboBox; }
        }

        public ValuedCommandComponent ResultLineWidth
        {
            get { return this.resultLineWidth; }
        }

        public ValuedCommandComponent SelectedLineWidth
        {
            get { return this.selectedLineWidth; }
        }

        /// <summary>結果ラベルの背景色</summary>
        public ColorComboBoxCtrl ResultLabelBackColorComboBox
        {
            get { return this.LabelBackColorComboBox; }
        }

        /// <summary>選択された結果ラベルの背景色</summary>
        public ColorComboBoxCtrl ResultLabelSelectedBackColorComboBox
        {
            get { return this.LabelSelectedBackColorComboBox; }
        }

        /// <summary>結果ラベルの文字の書式</summary>
        public TextPropertySettingCtrl ResultLabelTextPropertySettingCtrl
        {
            get { return this.LabelTextPropertySettingCtrl; }
        }
    }
}
