/*
 * Extends ResultLabelSettingForm with three colour settings: object area, selected area and 3D
 * cutter. The base form's result-label controls are added after these settings. The properties
 * expose the colour controls, and the three ResultLabel properties return the inherited label
 * controls under geometry-specific names.
 */
namespace MiraTo.M3DUI.Geometry
{
    /// <summary>
    /// 幾何計測の設定ダイアログ：対象領域、選択領域、3Dカッターの色と結果ラベル
    /// </summary>
    public class GeometrySettingForm : ResultLabelSettingForm
    {
        private readonly ColorComboBoxCtrl objectColorComboBox;
        private readonly ColorComboBoxCtrl selectedColorComboBox;
        private readonly ColorComboBoxCtrl d3CutterColorComboBox;

        public GeometrySettingForm()
        {
            // All three combo boxes offer the same standard colour set in 8 columns; each field
            // keeps what AddSetting returns.
            this.objectColorComboBox = this.AddSetting("Object area color", new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 });
            this.selectedColorComboBox = this.AddSetting("Selected area color", new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 });
            this.d3CutterColorComboBox = this.AddSetting("3D cutter color", new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 });
            // The inherited label settings are added only after the three colour settings.
            this.AddLabelSettings();
        }

        public ColorComboBoxCtrl ObjectColorComboBox
        {
            get { return this.objectColorComboBox; }
        }

        public ColorComboBoxCtrl SelectedColorComboBox
        {
            get { return this.selectedColorComboBox; }
        }

        public ColorComboBoxCtrl D3CutterColorComboBox
        {
            get { return this.d3CutterColorComboBox; }
        }

        /// <summary>結果ラベルの背景色</summary>
        public ColorComboBoxCtrl ResultLabelBackColorComboBox
        {
            // Returns the base form's control itself, so this property and LabelBackColorComboBox
            // reach the same object.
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
