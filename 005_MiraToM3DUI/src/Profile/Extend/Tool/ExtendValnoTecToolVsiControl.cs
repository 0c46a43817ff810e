/*
 * Builds the Vsi wear tool panel as one scrolling top-down column. It holds a radio button per
 * cursor mode, then check boxes, an origin-size field with a unit label, and buttons for copying
 * angles, stepping back and next, and measuring. Each control is bound to its command in the
 * panel's own ExtendValnoTecVsiCommandSet, which Commands exposes. The unit label is handed over
 * as a display control rather than bound to a command.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using VsiMethods = MiraTo.M3DUI.Profile.Extend.ValnoTec.ExtendValnoTecVsiCommandSet.ExtendVsiMethods;

namespace MiraTo.M3DUI.Profile.Extend.Tool
{
    /// <summary>
    /// 摩耗量計測（Vsi）のツールパネル：カーソルモード、ペア移動、カーソル表示、原寸、
    /// 角度コピー、前へ／次へ、計測の各部品をコマンドに結び付けます。
    /// </summary>
    public class ExtendValnoTecToolVsiControl : UserControl
    {
        private readonly ExtendValnoTecVsiCommandSet commands = new ExtendValnoTecVsiCommandSet();

        public ExtendValnoTecToolVsiControl()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel();
            flow.Dock = DockStyle.Fill;
            flow.FlowDirection = FlowDirection.TopDown;
            flow.WrapContents = false;
            // Wrapping is off, so AutoScroll keeps the lower buttons reachable when the column is
            // taller than the panel.
            flow.AutoScroll = true;

            // One radio button per cursor mode, in the order of the enum.
            VsiMethods[] modes = { VsiMethods.Both, VsiMethods.Left, VsiMethods.Right, VsiMethods.Left2Point, VsiMethods.Right2Point };
            RadioButton[] modeButtons = new RadioButton[modes.Length];
            for (int i = 0; i < modes.Length; i++)
            {
                // The button text is the enum member name, such as Left2Point, so renaming a
                // member changes the label on screen.
                modeButtons[i] = new CustomRadioButton { Text = modes[i].ToString(), AutoSize = true };
                flow.Controls.Add(modeButtons[i]);
            }
            // Buttons and modes match by index because the loop built modeButtons from modes in
            // the same order.
            commands.CursorModeCommand.AddControl(modeButtons, modes);

            CheckBox chkMovingPairs = new CustomCheckBox { Text = "Moving pairs", AutoSize = true };
            CheckBox chkDisplayCursor = new CustomCheckBox { Text = "Display cursor", AutoSize = true };
            CheckBox chkUseDefaultOriginalSize = new CustomCheckBox { Text = "Default original size", AutoSize = true };
            // Only DecimalPlaces and Maximum are set here: three decimals, with values up to
            // 100000.
            NumericUpDown nudOriginSize = new CustomNumericUpDown { DecimalPlaces = 3, Maximum = 100000 };
            Label lblUnit = new Label { AutoSize = true };
            Button btnAnglesCopy = new Button { Text = "Copy angles", AutoSize = true };
            Button btnBack = new Button { Text = "Back", AutoSize = true };
            Button btnNext = new Button { Text = "Next", AutoSize = true };
            Button btnMeasure = new Button { Text = "Measure", AutoSize = true };
            // Order of adding is order on screen, so these controls follow the mode buttons from
            // top to bottom.
            flow.Controls.AddRange(new Control[] { chkMovingPairs, chkDisplayCursor, chkUseDefaultOriginalSize, nudOriginSize, lblUnit, btnAnglesCopy, btnBack, btnNext, btnMeasure });

            commands.MovingPairsCommand.Add(chkMovingPairs);
            commands.DisplayCursorCommand.Add(chkDisplayCursor);
            commands.UseDefaultOriginalSizeCommand.Add(chkUseDefaultOriginalSize);
            commands.OriginSizeCommand.Add(nudOriginSize);
            commands.UnitDisplayControl = lblUnit;
            commands.AnglesCopyCommand.Add(btnAnglesCopy);
            commands.BackCommand.Add(btnBack);
            commands.NextCommand.Add(btnNext);
            commands.MeasureCommand.Add(btnMeasure);

            this.Controls.Add(flow);
        }

        /// <summary>
        /// このパネルの部品に結び付いたコマンドセット
        /// </summary>
        public ExtendValnoTecVsiCommandSet Commands
        {
            get { return commands; }
        }
    }
}
