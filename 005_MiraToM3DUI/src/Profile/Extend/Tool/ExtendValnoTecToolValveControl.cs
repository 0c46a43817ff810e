/*
 * Builds the valve wear tool panel as a top-down column that does not wrap, holding two check
 * boxes and a measure button. Each control is bound to its matching command in a command set the
 * control creates for itself. Callers attach behaviour through the Commands property, not through
 * the controls.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;

namespace MiraTo.M3DUI.Profile.Extend.Tool
{
    /// <summary>
    /// 摩耗量計測（バルブ）のツールパネル：カーソル幅固定、カーソル表示、計測の各部品を
    /// コマンドに結び付けます。
    /// </summary>
    public class ExtendValnoTecToolValveControl : UserControl
    {
        private readonly ExtendValnoTecValveCommandSet commands = new ExtendValnoTecValveCommandSet();

        public ExtendValnoTecToolValveControl()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel();
            flow.Dock = DockStyle.Fill;
            flow.FlowDirection = FlowDirection.TopDown;
            flow.WrapContents = false;

            CheckBox chkFixCursorWidth = new CustomCheckBox { Text = "Fix cursor width", AutoSize = true };
            CheckBox chkDisplayCursor = new CustomCheckBox { Text = "Display cursor", AutoSize = true };
            Button btnMeasure = new Button { Text = "Measure", AutoSize = true };
            flow.Controls.AddRange(new Control[] { chkFixCursorWidth, chkDisplayCursor, btnMeasure });

            // Each command gets exactly one control. Binding happens after the controls are placed
            // in the column, and their order in the column sets the order on screen.
            commands.FixCursorWidthCommand.Add(chkFixCursorWidth);
            commands.DisplayCursorCommand.Add(chkDisplayCursor);
            commands.MeasureCommand.Add(btnMeasure);

            this.Controls.Add(flow);
        }

        /// <summary>
        /// このパネルの部品に結び付いたコマンドセット
        /// </summary>
        public ExtendValnoTecValveCommandSet Commands
        {
            get { return commands; }
        }
    }
}
