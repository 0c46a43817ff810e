/*
 * Builds the 3D and 2D profile display settings dialog on ResultLabelSettingForm. The constructor
 * adds labelled rows through AddSetting: numeric widths, colour combos, a slicer transparency
 * combo, the inherited label settings and a Default button. Each control is exposed through a
 * property, and the inherited label controls get extra Result-prefixed names. Transparency and
 * Default are wrapped in command components, so other code handles them as commands rather than
 * raw controls.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// 3D・2Dプロファイルの表示設定ダイアログ：2Dの線 (幅と色、選択時の色、直接プロファイルの色)、
    /// 角度・半径・段差・幅の線の色と幅、3Dのスライサーの色と透明度 (%)、結果ラベル、既定値に戻す
    /// </summary>
    public class D3D2ProfileSettingForm : ResultLabelSettingForm
    {
        /// <summary>
        /// There are eleven percentages from 0 to 100 in steps of 10. The combo items are their
        /// texts in the same order, so selected index 3 means 30.
        /// </summary>
        private static readonly int[] SlicerAlphaValues = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        private readonly NumericUpDown nudLineWidth;
        private readonly ColorComboBoxCtrl cmbUsualLineColor;
        private readonly ColorComboBoxCtrl cmbSelectedLineColor;
        private readonly ColorComboBoxCtrl cmbDirectProfileColor;
        private readonly ColorComboBoxCtrl cmbAngleColor;
        private readonly NumericUpDown nudAngleWidth;
        private readonly ColorComboBoxCtrl cmbRadiusColor;
        private readonly NumericUpDown nudRadiusWidth;
        private readonly ColorComboBoxCtrl cmbStepHighColor;
        private readonly NumericUpDown nudStepHighWidth;
        private readonly ColorComboBoxCtrl cmbWidthLineColor;
        private readonly NumericUpDown nudWidthLineWidth;
        private readonly ColorComboBoxCtrl cmbSlicerColor;
        /// <summary>
        /// Links the transparency combo's selection to an int value from SlicerAlphaValues.
        /// </summary>
        private readonly SelectedCommandComponent<int> slicerAlpha = new SelectedCommandComponent<int>();
        private readonly CommandComponent defaultCommand = new CommandComponent();

        public D3D2ProfileSettingForm()
        {
            // Every width spinner here comes from the same PaletteLayout.Number(1, 20, 0) call, so
            // all five share one configuration.
            this.nudLineWidth = this.AddSetting("Line width", PaletteLayout.Number(1, 20, 0));
            this.cmbUsualLineColor = this.AddSetting("Line color", NewColorComboBox());
            this.cmbSelectedLineColor = this.AddSetting("Selected line color", NewColorComboBox());
            this.cmbDirectProfileColor = this.AddSetting("Profile color", NewColorComboBox());
            this.cmbAngleColor = this.AddSetting("Angle color", NewColorComboBox());
            this.nudAngleWidth = this.AddSetting("Angle width", PaletteLayout.Number(1, 20, 0));
            this.cmbRadiusColor = this.AddSetting("Radius color", NewColorComboBox());
            this.nudRadiusWidth = this.AddSetting("Radius width", PaletteLayout.Number(1, 20, 0));
            this.cmbStepHighColor = this.AddSetting("Step height color", NewColorComboBox());
            this.nudStepHighWidth = this.AddSetting("Step height width", PaletteLayout.Number(1, 20, 0));
            this.cmbWidthLineColor = this.AddSetting("Width line color", NewColorComboBox());
            this.nudWidthLineWidth = this.AddSetting("Width line width", PaletteLayout.Number(1, 20, 0));
            this.cmbSlicerColor = this.AddSetting("Slicer color", NewColorComboBox());
            // DropDownList allows only the listed percentages to be chosen; free text cannot be
            // typed.
            ComboBox cmbSlicerAlpha = this.AddSetting("Slicer transparency (%)", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 });
            foreach (int value in SlicerAlphaValues)
            {
                cmbSlicerAlpha.Items.Add(value.ToString());
            }
            // The array passed here is the one the items were built from, so item positions and
            // values line up.
            this.slicerAlpha.AddControl(cmbSlicerAlpha, SlicerAlphaValues);
            // Label settings come after the slicer rows and before the Default button.
            this.AddLabelSettings();
            // A null caption is passed for the Default button row.
            Button btnDefault = this.AddSetting(null, PaletteLayout.Button("Default"));
            // Clicking the button goes through defaultCommand; the form does not reset any value
            // itself.
            this.defaultCommand.Add(btnDefault);
        }

        private static ColorComboBoxCtrl NewColorComboBox()
        {
            // Every colour combo offers the same standard colours, laid out 8 to a row.
            return new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
        }

        public NumericUpDown LineWidthUpDown => this.nudLineWidth;

        public ColorComboBoxCtrl UsualLineColorComboBox => this.cmbUsualLineColor;

        public ColorComboBoxCtrl SelectedLineColorComboBox => this.cmbSelectedLineColor;

        public ColorComboBoxCtrl DirectProfileColorComboBox => this.cmbDirectProfileColor;

        public ColorComboBoxCtrl AngleColorComboBox => this.cmbAngleColor;

        public NumericUpDown AngleWidthUpDown => this.nudAngleWidth;

        public ColorComboBoxCtrl RadiusColorComboBox => this.cmbRadiusColor;

        public NumericUpDown RadiusWidthUpDown => this.nudRadiusWidth;

        public ColorComboBoxCtrl StepHighColorComboBox => this.cmbStepHighColor;

        public NumericUpDown StepHighWidthUpDown => this.nudStepHighWidth;

        public ColorComboBoxCtrl WidthLineColorComboBox => this.cmbWidthLineColor;

        public NumericUpDown WidthLineWidthUpDown => this.nudWidthLineWidth;

        public ColorComboBoxCtrl SlicerColorComboBoxCtrl => this.cmbSlicerColor;

        /// <summary>スライサーの透明度 (%)</summary>
        public SelectedCommandComponent<int> SlicerAlpha => this.slicerAlpha;

        /// <summary>既定値に戻す</summary>
        public CommandComponent DefaultCommand => this.defaultCommand;

        /// <summary>
        /// The inherited label controls are exposed again under Result-prefixed names; the font
        /// controls come from LabelTextPropertySettingCtrl.
        /// </summary>
        public ColorComboBoxCtrl ResultLabelBackColorComboBox => this.LabelBackColorComboBox;

        public ColorComboBoxCtrl ResultLabelSelectedBackColorComboBox => this.LabelSelectedBackColorComboBox;

        public FontComboBox ResultLabelFontComboBox => this.LabelTextPropertySettingCtrl.FontComboBox;

        public NumericUpDown ResultLabelFontSizeNumericUpDown => this.LabelTextPropertySettingCtrl.SizeNumericUpDown;

        public ColorComboBoxCtrl ResultLabelFontColorComboBox => this.LabelTextPropertySettingCtrl.ColorComboBox;
    }
}
