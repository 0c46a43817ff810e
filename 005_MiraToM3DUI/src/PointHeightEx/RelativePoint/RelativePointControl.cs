/*
 * Provides the relative point height palette. The constructor lays out a three-column table of
 * caption, input or value, and unit. It has two editable offset rows with unit labels and three
 * read-only value rows, followed by the buttons and check boxes. Other code sets the unit texts,
 * passes already formatted results to ShowResult, and calls BindCommands to attach the controls to
 * command components. The add button goes to the result list's set, and every other control goes
 * to the palette's own set.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.PointHeightEx.RelativePoint
{
    /// <summary>
    /// 相対点の高さ計測のパレット：基準点からの相対位置X/Yの入力と単位、計測結果（高さ、X、Y）、
    /// 結果の追加、設定、表示の切り替え
    /// </summary>
    public class RelativePointControl : UserControl, IRelativePointControl, IControlPalette
    {
        private readonly CustomNumericUpDown nudRelativePositionX;
        private readonly CustomNumericUpDown nudRelativePositionY;
        private readonly Label lblRelativePositionXUnit;
        private readonly Label lblRelativePositionYUnit;
        private readonly Label lblHeight;
        private readonly Label lblX;
        private readonly Label lblY;
        private readonly Button btnAdd;
        private readonly Button btnSetting;
        private readonly CustomCheckBox chkLabelVisible;
        private readonly CustomCheckBox chkAllMeasFigureVisible;
        private readonly CustomCheckBox chkAllMeasPointVisible;

        public RelativePointControl()
        {
            // Column 0 holds the caption, column 1 the input or value, and column 2 the unit.
            // AutoSize lets the table grow as rows are appended.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoSize = true };
            // With the limits set to the decimal extremes, the up-down does not clamp any offset
            // the user types, whether negative or positive.
            this.nudRelativePositionX = new CustomNumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
            this.nudRelativePositionY = new CustomNumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
            this.lblRelativePositionXUnit = new Label { AutoSize = true };
            this.lblRelativePositionYUnit = new Label { AutoSize = true };
            AddRow(table, MeasurementItemNames.RelativePositionX, this.nudRelativePositionX, this.lblRelativePositionXUnit);
            AddRow(table, MeasurementItemNames.RelativePositionY, this.nudRelativePositionY, this.lblRelativePositionYUnit);
            this.lblHeight = AddValueRow(table, MeasurementItemNames.Height);
            this.lblX = AddValueRow(table, MeasurementItemNames.X);
            this.lblY = AddValueRow(table, MeasurementItemNames.Y);
            this.btnAdd = new Button { Text = "Add", AutoSize = true };
            this.btnSetting = new Button { Text = "Setting", AutoSize = true };
            this.chkLabelVisible = new CustomCheckBox { Text = "Label visible", AutoSize = true };
            this.chkAllMeasFigureVisible = new CustomCheckBox { Text = "All measurement figures visible", AutoSize = true };
            this.chkAllMeasPointVisible = new CustomCheckBox { Text = "All measurement points visible", AutoSize = true };
            // These controls go below the five caption rows, one per row.
            foreach (Control c in new Control[] { this.btnAdd, this.btnSetting, this.chkLabelVisible, this.chkAllMeasFigureVisible, this.chkAllMeasPointVisible })
            {
                // The post-increment uses the current count as the row index and then raises the
                // count. After the five AddRow calls the count is 5, so these controls land in
                // rows 5 through 9.
                table.Controls.Add(c, 0, table.RowCount++);
                // Spanning all three columns keeps the long check box texts from being squeezed
                // into the caption column.
                table.SetColumnSpan(c, 3);
            }
            this.Controls.Add(table);
        }

        /// <summary>
        /// Appends one row at index RowCount and raises RowCount. The caption goes in column 0,
        /// input in column 1 and unit in column 2.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string caption, Control input, Control unit)
        {
            int row = table.RowCount++;
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(input, 1, row);
            table.Controls.Add(unit, 2, row);
        }

        /// <summary>
        /// A value row is an AddRow with a right-anchored output label and an empty unit label. The
        /// returned label is the one ShowResult writes into.
        /// </summary>
        private static Label AddValueRow(TableLayoutPanel table, string caption)
        {
            Label value = new Label { AutoSize = true, Anchor = AnchorStyles.Right };
            AddRow(table, caption, value, new Label { AutoSize = true });
            return value;
        }

        /// <summary>
        /// 相対位置Xの単位
        /// </summary>
        public string RelativePositionXUnit
        {
            // There is only a setter: the unit text is pushed in and never read back from the
            // palette.
            set { this.lblRelativePositionXUnit.Text = value; }
        }

        /// <summary>
        /// 相対位置Yの単位
        /// </summary>
        public string RelativePositionYUnit
        {
            set { this.lblRelativePositionYUnit.Text = value; }
        }

        /// <summary>
        /// 計測結果を表示します。
        /// </summary>
        public void ShowResult(RelativePointValueText value)
        {
            // The text is shown as given, with no formatting here. The value argument must not be
            // null, because its properties are read directly.
            this.lblHeight.Text = value.Height;
            this.lblX.Text = value.X;
            this.lblY.Text = value.Y;
        }

        /// <summary>
        /// Registers every interactive control with its command component so the commands can drive
        /// it.
        /// </summary>
        internal void BindCommands(RelativePointCommandSet _commands, ResultListCommandSet _resultListCommands)
        {
            // As in the other point palettes, the add button belongs to the result list's set.
            _resultListCommands.AddCommand.Add(this.btnAdd);
            // The two offset inputs are registered with separate X and Y commands.
            _commands.RelativePositionXCommand.Add(this.nudRelativePositionX);
            _commands.RelativePositionYCommand.Add(this.nudRelativePositionY);
            _commands.SettingCommand.Add(this.btnSetting);
            _commands.LabelVisibleCommand.Add(this.chkLabelVisible);
            _commands.AllMeasurementFigureVisibleCommand.Add(this.chkAllMeasFigureVisible);
            _commands.AllMeasurementPointVisibleCommand.Add(this.chkAllMeasPointVisible);
        }
    }
}
