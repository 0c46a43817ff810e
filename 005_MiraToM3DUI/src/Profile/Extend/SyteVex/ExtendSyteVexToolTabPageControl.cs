/*
 * Builds the taper-gauge tool panel: a row of method radio buttons and a settings button, then one
 * row of controls per method. Each control is bound to a command in its own sub-command set under
 * one ExtendSyteVexCommandSet. The method command's Execute handler shows only the row for the
 * selected method. That handler is also called once at the end of construction, so the starting
 * visibility matches the starting selection. Controls are only bound here; the commands' behaviour
 * belongs to whoever takes them from Commands.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    /// <summary>
    /// テーパーゲージのツールパネル：計測方法（比較プロファイル／円／平均）と設定のボタン、
    /// 方法ごとの部品（基準登録・読込・計測、円の方法・クリア、本数・ピッチ・計測）をコマンドに
    /// 結び付けます。選ばれた方法の部品だけを表示します。
    /// </summary>
    public class ExtendSyteVexToolTabPageControl : ExtendProfileToolTabPageControl
    {
        private readonly ExtendSyteVexCommandSet commandSet;
        /// <summary>
        /// These are the rows whose Visible flag MethodCommand_Execute switches. Each is the
        /// FlowLayoutPanel returned by Row.
        /// </summary>
        private readonly Control comparisonRow;
        private readonly Control circleRow;
        private readonly Control averageRow;

        /// <summary>
        /// コマンドセット（ExtendSyteVexCommandSet）を取得する。
        /// </summary>
        public IExtendProfileCommandSet Commands
        {
            get { return commandSet; }
        }

        public ExtendSyteVexToolTabPageControl(IExtendProfileType type)
        {
            SetExtendProfileType(type);
            commandSet = new ExtendSyteVexCommandSet(new ExtendSyteVexComparisonCommandSet(),
                new ExtendSyteVexCircleCommandSet(), new ExtendSyteVexAverageCommandSet());
            // panel is not declared in this class, so it is inherited. Every row below is stacked
            // into this one column.
            FlowLayoutPanel column = PaletteLayout.Column(panel);

            RadioButton[] methodButtons =
            {
                PaletteLayout.RadioButton("Comparison profile"),
                PaletteLayout.RadioButton("Circle"),
                PaletteLayout.RadioButton("Average"),
            };
            Button btnConfig = PaletteLayout.Button("Settings");
            PaletteLayout.Row(column, null, methodButtons);
            PaletteLayout.Row(column, null, btnConfig);
            // The radio buttons and values are matched by index: the first button selects
            // ComparisonProfile, the second Circle, the third Average. Reordering one array
            // without the other swaps the methods.
            commandSet.MethodCommand.AddControl(methodButtons,
                new[] { ExtendSyteVexMethods.ComparisonProfile, ExtendSyteVexMethods.Circle, ExtendSyteVexMethods.Average });
            commandSet.ConfigCommand.Add(btnConfig);

            // 比較プロファイル
            ExtendSyteVexComparisonCommandSet comparison = commandSet.ComparisonProfileCommands;
            Button btnRegister = PaletteLayout.Button("Register basis");
            Button btnLoad = PaletteLayout.Button("Load basis");
            Button btnCompare = PaletteLayout.Button("Measure");
            comparison.RegisterBasisCommand.Add(btnRegister);
            comparison.LoadCommand.Add(btnLoad);
            comparison.MeasureCommand.Add(btnCompare);
            // The local Row helper is used here instead of PaletteLayout.Row, because it returns
            // the group as one control whose visibility can be switched.
            comparisonRow = Row(column, btnRegister, btnLoad, btnCompare);

            // 円
            ExtendSyteVexCircleCommandSet circle = commandSet.CircleCommands;
            RadioButton[] circleButtons = { PaletteLayout.RadioButton("3 points"), PaletteLayout.RadioButton("3 sections") };
            Button btnClear = PaletteLayout.Button("Clear");
            // Points3 and Sections3 pair with circleButtons by index, in the same way as the
            // method buttons.
            circle.MethodCommand.AddControl(circleButtons,
                new[] { ExtendSyteVexCircleMethods.Points3, ExtendSyteVexCircleMethods.Sections3 });
            circle.ClearCommand.Add(btnClear);
            circleRow = Row(column, circleButtons[0], circleButtons[1], btnClear);

            // 平均
            ExtendSyteVexAverageCommandSet average = commandSet.AverageCommands;
            NumericUpDown nudLines = PaletteLayout.Number(1, 100, 0);
            NumericUpDown nudPitch = PaletteLayout.Number(1, 100000, 0);
            Label lblPitchUnit = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            Button btnAverage = PaletteLayout.Button("Measure");
            average.LineValueCommand.Add(nudLines);
            average.PitchValueCommand.Add(nudPitch);
            // The label is not bound to a command. It is passed to the average command set as a
            // plain control, and its text is left empty here.
            average.PitchUnitDisplayControl = lblPitchUnit;
            average.MeasureCommand.Add(btnAverage);
            averageRow = Row(column, new Label { Text = "Lines", AutoSize = true, Anchor = AnchorStyles.Left }, nudLines,
                new Label { Text = "Pitch", AutoSize = true, Anchor = AnchorStyles.Left }, nudPitch, lblPitchUnit, btnAverage);

            // The handler is subscribed only after all three rows exist, because it reads every
            // row field. The direct call then applies the current selection once.
            commandSet.MethodCommand.Execute += MethodCommand_Execute;
            MethodCommand_Execute(null, EventArgs.Empty);

            // Scaling runs last so it covers every control added above.
            M3DUIScale.AutoControlScale(this);
        }

        /// <summary>
        /// Puts the given controls in one auto-sized row that does not wrap, adds the row to the
        /// column, and returns it so the caller can hide the whole group at once.
        /// </summary>
        private static Control Row(FlowLayoutPanel column, params Control[] controls)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.AddRange(controls);
            column.Controls.Add(row);
            return row;
        }

        /// <summary>
        /// 選ばれた計測方法の部品だけを表示する。
        /// </summary>
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            // If SelectedValue matches none of the three methods, all rows are hidden; otherwise
            // exactly one row is visible.
            ExtendSyteVexMethods method = commandSet.MethodCommand.SelectedValue;
            comparisonRow.Visible = method == ExtendSyteVexMethods.ComparisonProfile;
            circleRow.Visible = method == ExtendSyteVexMethods.Circle;
            averageRow.Visible = method == ExtendSyteVexMethods.Average;
        }
    }
}
