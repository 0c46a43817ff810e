/*
 * Builds a modal settings dialog for the profile chart. It holds no setting values itself: each
 * control on its three tab pages is exposed through a get-only property, so the caller loads the
 * current settings into them and reads them back. The constructor fills the Basic, Extend and
 * Range pages, then adds Basic, Extend (only when at least one extended profile type is passed)
 * and Range to the tab control. The OK, Apply and Default buttons are registered with
 * CommandComponent instances reached through OKCommand, ApplyCommand and DefaultCommand.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルチャートの設定ダイアログ：基本 (線幅、文字、カーソルの色、比較領域の塗り)、
    /// 拡張プロファイル (線・角度・円・真円度・交点・ピーク・距離の描画)、範囲 (固定と縦横の最小・最大)。
    /// 拡張のページは拡張プロファイルがあるときだけ、比較領域の欄は比較プロファイルが有効なときだけ出ます。
    /// </summary>
    public class ProfileChartSettingForm : Form
    {
        /// <summary>ページ</summary>
        public enum ProfileChatSettingFormTab
        {
            /// <summary>
            /// Values follow the tab order, but when the Extend page is left out, Range sits at tab
            /// index 1 instead of 2. SelectedPage therefore compares page objects, not indexes.
            /// </summary>
            Basic,
            Extend,
            Range,
        }

        /// <summary>透過率 (%) の選択肢</summary>
        private static readonly int[] AlphaValues = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage tpgBasic = new TabPage("Basic");
        /// <summary>
        /// The Extend page and all its controls are built even when the page is not added. The
        /// Extend properties are therefore never null, and the caller can load and read them
        /// unconditionally.
        /// </summary>
        private readonly TabPage tpgExtend = new TabPage("Extend");
        private readonly TabPage tpgRange = new TabPage("Range");
        /// <summary>
        /// Each command gets exactly one button in the constructor. Cancel has no command because
        /// its DialogResult and CancelButton already close the dialog.
        /// </summary>
        private readonly CommandComponent okCommand = new CommandComponent();
        private readonly CommandComponent applyCommand = new CommandComponent();
        private readonly CommandComponent defaultCommand = new CommandComponent();
        /// <summary>
        /// Both unit labels stay empty until SetUnits is called; they end the Vertical and
        /// Horizontal rows of the Range page.
        /// </summary>
        private readonly Label lblHorizontalUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblVerticalUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };

        public ProfileChartSettingForm(IExtendProfileType[] extendProfileMode, bool comparisonProfile)
        {
            PaletteLayout.Dialog(this, new Size(420, 600));

            // 基本
            FlowLayoutPanel basic = PaletteLayout.Column(this.tpgBasic);
            // Row places a caption and the control through PaletteLayout.Row and returns the same
            // control, so each property is assigned in the statement that lays it out.
            this.ChartLineWidthUpDown = Row(basic, "Line width", PaletteLayout.Number(1, 20, 0));
            basic.Controls.Add(new Label { Text = "Chart font", AutoSize = true });
            // The font editors get a separate caption label above them instead of a Row; they are
            // added straight to the column at a fixed 320 by 100 size.
            this.FontControl = Add(basic, new TextPropertySettingCtrl { Size = new Size(320, 100) });
            basic.Controls.Add(new Label { Text = "Label font", AutoSize = true });
            this.LabelFontControl = Add(basic, new TextPropertySettingCtrl { Size = new Size(320, 100) });
            this.VerticalCursorColorComboBox = Row(basic, "Vertical cursor", NewColorComboBox());
            this.HorizontalCursorColorComboBox = Row(basic, "Horizontal cursor", NewColorComboBox());
            this.StepHighBaseSectionColorComboBox = Row(basic, "Step height base section", NewColorComboBox());
            this.StepHighMeasureSectionColorComboBox = Row(basic, "Step height measure section", NewColorComboBox());
            this.Width1ColorComboBox = Row(basic, "Width 1", NewColorComboBox());
            this.Width2ColorComboBox = Row(basic, "Width 2", NewColorComboBox());
            // All five comparison rows share one nested top-down panel whose visibility is set
            // once from comparisonProfile, so they hide and show together. With WrapContents false
            // they stay in a single column. The controls are still created and exposed while
            // hidden.
            FlowLayoutPanel comparison = Add(basic, new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Visible = comparisonProfile });
            this.PaintComparisonAreaCheckBox = Add(comparison, PaletteLayout.CheckBox("Paint comparison areas"));
            this.ComparisonUpperAreaColorComboBox = Row(comparison, "Upper area", NewColorComboBox());
            // AlphaRow returns the selection command, not the combo box, so the caller works with
            // the transparency as an int percent from AlphaValues rather than with item text.
            this.ComparisonUpperAreaAlphaCommand = AlphaRow(comparison, "Upper area transparency (%)");
            this.ComparisonLowerAreaColorComboBox = Row(comparison, "Lower area", NewColorComboBox());
            this.ComparisonLowerAreaAlphaCommand = AlphaRow(comparison, "Lower area transparency (%)");

            // 拡張プロファイル
            FlowLayoutPanel extend = PaletteLayout.Column(this.tpgExtend);
            this.LineColorComboBox = Row(extend, "Line", NewColorComboBox());
            this.LineWidthNumericUpDown = Row(extend, "Line width", PaletteLayout.Number(1, 20, 0));
            // Item indexes follow the DashStyle values, so SelectedIndex can be cast to DashStyle:
            // index 0 is Solid and index 3 is DashDot.
            this.LineStyleComboBox = Row(extend, "Line style", NewStyleComboBox());
            this.AngleColorComboBox = Row(extend, "Angle", NewColorComboBox());
            this.AngleWidthNumericUpDown = Row(extend, "Angle width", PaletteLayout.Number(1, 20, 0));
            this.AngleStyleComboBox = Row(extend, "Angle style", NewStyleComboBox());
            // With two items, SelectedIndex is 0 for Degree, 1 for Rad, or -1 while nothing is
            // selected.
            this.AngleLabelTypeComboBox = Row(extend, "Angle label", NewListComboBox("Degree", "Rad"));
            this.CircleColorComboBox = Row(extend, "Circle", NewColorComboBox());
            this.CircleWidthNumericUpDown = Row(extend, "Circle width", PaletteLayout.Number(1, 20, 0));
            this.CircleStyleComboBox = Row(extend, "Circle style", NewStyleComboBox());
            this.CirculalityColorComboBox = Row(extend, "Circularity", NewColorComboBox());
            this.CirculalityWidthNumericUpDown = Row(extend, "Circularity width", PaletteLayout.Number(1, 20, 0));
            this.CirculalityStyleComboBox = Row(extend, "Circularity style", NewStyleComboBox());
            this.IntersectionColorComboBox = Row(extend, "Intersection", NewColorComboBox());
            this.IntersectionWidthNumericUpDown = Row(extend, "Intersection width", PaletteLayout.Number(1, 20, 0));
            this.IntersectionSizeNumericUpDown = Row(extend, "Intersection size", PaletteLayout.Number(1, 50, 0));
            this.PeakColorComboBox = Row(extend, "Peak", NewColorComboBox());
            this.PeakWidthNumericUpDown = Row(extend, "Peak width", PaletteLayout.Number(1, 20, 0));
            this.PeakSizeNumericUpDown = Row(extend, "Peak size", PaletteLayout.Number(1, 50, 0));
            this.DistanceColorComboBox = Row(extend, "Distance", NewColorComboBox());
            this.DistanceWidthNumericUpDown = Row(extend, "Distance width", PaletteLayout.Number(1, 20, 0));

            // 範囲
            FlowLayoutPanel range = PaletteLayout.Column(this.tpgRange);
            // The form never links the lock check box to the four bound controls; enabling or
            // disabling them is left to whoever uses the properties.
            this.LockRageCheckBox = Add(range, PaletteLayout.CheckBox("Lock range"));
            // The bounds are created before their rows because each row holds several controls:
            // minimum, a "-" label, maximum and the unit label. The one-control Row helper cannot
            // place these, so PaletteLayout.Row is called directly.
            this.VerticalMinUpDown = PaletteLayout.Number(0, 1, 3);
            this.VerticalMaxUpDown = PaletteLayout.Number(0, 1, 3);
            this.HorizontalMinUpDown = PaletteLayout.Number(0, 1, 3);
            this.HorizontalMaxUpDown = PaletteLayout.Number(0, 1, 3);
            // The Vertical row ends with the Z unit label and the Horizontal row with the XY
            // label, matching the argument order of SetUnits.
            PaletteLayout.Row(range, "Vertical", this.VerticalMinUpDown, new Label { Text = "-", AutoSize = true }, this.VerticalMaxUpDown, this.lblVerticalUnit);
            PaletteLayout.Row(range, "Horizontal", this.HorizontalMinUpDown, new Label { Text = "-", AutoSize = true }, this.HorizontalMaxUpDown, this.lblHorizontalUnit);

            this.tabs.TabPages.Add(this.tpgBasic);
            // A null or empty array leaves the Extend page out, and the tabs are then just Basic
            // and Range.
            if (extendProfileMode != null && extendProfileMode.Length > 0)
            {
                this.tabs.TabPages.Add(this.tpgExtend);
            }
            this.tabs.TabPages.Add(this.tpgRange);

            // OK and Cancel carry a DialogResult, so in a modal dialog clicking either closes the
            // form with that result. Apply and Default have none and leave the dialog open.
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            Button btnApply = new Button { Text = "Apply", Width = 75 };
            Button btnDefault = new Button { Text = "Default", Width = 75 };
            this.okCommand.Add(btnOK);
            this.applyCommand.Add(btnApply);
            this.defaultCommand.Add(btnDefault);
            // RightToLeft flow puts the first added control at the right edge, so the buttons read
            // Default, OK, Cancel, Apply from left to right.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnApply, btnCancel, btnOK, btnDefault });
            // Escape presses Cancel. No AcceptButton is assigned, so Enter acts as OK only while
            // the OK button has focus.
            this.CancelButton = btnCancel;
            // Docking is resolved in reverse of the add order. The Fill tab control, added first,
            // is docked after the bottom strip and takes the space above it; adding the strip
            // first would let the tabs cover the buttons.
            this.Controls.Add(this.tabs);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Adds a control with no caption to the column and returns it, so the caller can assign it
        /// in one statement.
        /// </summary>
        private static T Add<T>(FlowLayoutPanel column, T control) where T : Control
        {
            column.Controls.Add(control);
            return control;
        }

        private static T Row<T>(FlowLayoutPanel column, string caption, T control) where T : Control
        {
            PaletteLayout.Row(column, caption, control);
            return control;
        }

        /// <summary>
        /// Builds a drop-down of the eleven percent values and binds it to a new selection command.
        /// The item texts are added in the same order as the AlphaValues array passed to
        /// AddControl, so text and value line up: the fourth item "30" pairs with 30.
        /// </summary>
        private static SelectedCommandComponent<int> AlphaRow(FlowLayoutPanel column, string caption)
        {
            ComboBox comboBox = Row(column, caption, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 });
            foreach (int value in AlphaValues)
            {
                comboBox.Items.Add(value.ToString());
            }
            SelectedCommandComponent<int> command = new SelectedCommandComponent<int>();
            command.AddControl(comboBox, AlphaValues);
            return command;
        }

        /// <summary>
        /// Every color combo box shares the StandardColors palette of TextPropertySettingCtrl, laid
        /// out in 8 columns.
        /// </summary>
        private static ColorComboBoxCtrl NewColorComboBox()
        {
            return new ColorComboBoxCtrl { ColorArray = TextPropertySettingCtrl.StandardColors, ColorColumn = 8 };
        }

        /// <summary>線種：System.Drawing.Drawing2D.DashStyle の値の順 (Custom を除く)</summary>
        private static ComboBox NewStyleComboBox()
        {
            return NewListComboBox("Solid", "Dash", "Dot", "DashDot", "DashDotDot");
        }

        /// <summary>
        /// DropDownList prevents typing, so the text of any selection is always one of the given
        /// items.
        /// </summary>
        private static ComboBox NewListComboBox(params string[] items)
        {
            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            comboBox.Items.AddRange(items);
            return comboBox;
        }

        /// <summary>横軸 (XY) と縦軸 (Z) の単位を範囲のページに出す</summary>
        public void SetUnits(string xyUnit, string zUnit)
        {
            this.lblHorizontalUnit.Text = xyUnit;
            this.lblVerticalUnit.Text = zUnit;
        }

        /// <summary>表示中のページ</summary>
        public ProfileChatSettingFormTab SelectedPage
        {
            get
            {
                TabPage page = this.tabs.SelectedTab;
                // Any page other than Extend or Range, including a null selection, reports Basic.
                return page == this.tpgExtend ? ProfileChatSettingFormTab.Extend
                    : page == this.tpgRange ? ProfileChatSettingFormTab.Range
                    : ProfileChatSettingFormTab.Basic;
            }
        }

        public CommandComponent OKCommand => this.okCommand;
        public CommandComponent ApplyCommand => this.applyCommand;
        public CommandComponent DefaultCommand => this.defaultCommand;

        /// <summary>
        /// Every control property here is get-only and set once in the constructor. The caller can
        /// change a control's state but never replace the control.
        /// </summary>
        public NumericUpDown ChartLineWidthUpDown { get; }
        public TextPropertySettingCtrl FontControl { get; }
        public TextPropertySettingCtrl LabelFontControl { get; }
        public ColorComboBoxCtrl VerticalCursorColorComboBox { get; }
        public ColorComboBoxCtrl HorizontalCursorColorComboBox { get; }
        public ColorComboBoxCtrl StepHighBaseSectionColorComboBox { get; }
        public ColorComboBoxCtrl StepHighMeasureSectionColorComboBox { get; }
        public ColorComboBoxCtrl Width1ColorComboBox { get; }
        public ColorComboBoxCtrl Width2ColorComboBox { get; }
        public CheckBox PaintComparisonAreaCheckBox { get; }
        public ColorComboBoxCtrl ComparisonUpperAreaColorComboBox { get; }
        public SelectedCommandComponent<int> ComparisonUpperAreaAlphaCommand { get; }
        public ColorComboBoxCtrl ComparisonLowerAreaColorComboBox { get; }
        public SelectedCommandComponent<int> ComparisonLowerAreaAlphaCommand { get; }

        public ColorComboBoxCtrl LineColorComboBox { get; }
        public NumericUpDown LineWidthNumericUpDown { get; }
        public ComboBox LineStyleComboBox { get; }
        public ColorComboBoxCtrl AngleColorComboBox { get; }
        public NumericUpDown AngleWidthNumericUpDown { get; }
        public ComboBox AngleStyleComboBox { get; }
        public ComboBox AngleLabelTypeComboBox { get; }
        public ColorComboBoxCtrl CircleColorComboBox { get; }
        public NumericUpDown CircleWidthNumericUpDown { get; }
        public ComboBox CircleStyleComboBox { get; }
        public ColorComboBoxCtrl CirculalityColorComboBox { get; }
        public NumericUpDown CirculalityWidthNumericUpDown { get; }
        public ComboBox CirculalityStyleComboBox { get; }
        public ColorComboBoxCtrl IntersectionColorComboBox { get; }
        public NumericUpDown IntersectionWidthNumericUpDown { get; }
        public NumericUpDown IntersectionSizeNumericUpDown { get; }
        public ColorComboBoxCtrl PeakColorComboBox { get; }
        public NumericUpDown PeakWidthNumericUpDown { get; }
        public NumericUpDown PeakSizeNumericUpDown { get; }
        public ColorComboBoxCtrl DistanceColorComboBox { get; }
        public NumericUpDown DistanceWidthNumericUpDown { get; }

        public CheckBox LockRageCheckBox { get; }
        public NumericUpDown VerticalMinUpDown { get; }
        public NumericUpDown VerticalMaxUpDown { get; }
        public NumericUpDown HorizontalMinUpDown { get; }
        public NumericUpDown HorizontalMaxUpDown { get; }
    }
}
