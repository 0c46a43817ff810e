/*
 * Builds a modal dialog around a chart control for choosing a base height from profile CSV data.
 * The form computes nothing itself; it hands each part to the caller: the chart, a mouse-following
 * cursor, commands for Magnify, Reduce, Optimize and the 1:1 check box, a Line/Point selection
 * command and a clear-line command. The caller writes the result through ValueText and switches
 * the OK button with AcceptEnabled. A top strip, a bottom button strip and the chart filling the
 * space between are arranged by dock order.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルCSVの任意基準高さの設定ダイアログ：プロファイルのチャートと追従カーソル、
    /// 指定方法 (線・点)、拡大・縮小・最適・等倍の倍率操作、線のクリア、求めた高さの表示と OK
    /// </summary>
    public class ProfileCsvBaseHeightSettingForm : Form
    {
        /// <summary>基準高さの指定方法</summary>
        public enum OperationType
        {
            Line,
            Point,
        }

        private readonly M3DChartControl chart = new M3DChartControl { Dock = DockStyle.Fill };
        private readonly M3DChartCursor followCursor = new M3DChartCursor();
        private readonly CommandComponent magnifyCommand = new CommandComponent();
        private readonly CommandComponent reduceCommand = new CommandComponent();
        private readonly CommandComponent optimizeCommand = new CommandComponent();
        private readonly CheckedCommandComponent originalRatioCommand = new CheckedCommandComponent();
        private readonly SelectedCommandComponent<OperationType> operationTypeCommand = new SelectedCommandComponent<OperationType>();
        private readonly CommandComponent lineClearCommand = new CommandComponent();
        private readonly Label lblValue = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        /// <summary>
        /// OK is kept as a field, unlike Cancel, because AcceptEnabled enables and disables it
        /// after construction.
        /// </summary>
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };

        public ProfileCsvBaseHeightSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(640, 440));

            // The cursor is added to the chart here as a lime vertical line that follows the
            // mouse. It stays inactive until Active is set through FollowCursor.
            this.followCursor.Active = false;
            this.followCursor.Color = Color.Lime;
            this.followCursor.FollowMouse = true;
            this.followCursor.Style = M3DChartCursor.CursorStyle.Vertical;
            this.chart.ChartCursors.Add(this.followCursor);

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            RadioButton radLine = PaletteLayout.RadioButton("Line");
            RadioButton radPoint = PaletteLayout.RadioButton("Point");
            // Radio buttons and enum values are passed in the same order, so radLine pairs with
            // Line and radPoint with Point.
            this.operationTypeCommand.AddControl(new RadioButton[] { radLine, radPoint }, OperationType.Line, OperationType.Point);
            Button btnLineClear = PaletteLayout.Button("Clear line");
            this.lineClearCommand.Add(btnLineClear);
            Button btnMagnify = PaletteLayout.Button("Magnify");
            Button btnReduce = PaletteLayout.Button("Reduce");
            Button btnOptimize = PaletteLayout.Button("Optimize");
            CheckBox chkOriginalRatio = PaletteLayout.CheckBox("1:1");
            this.magnifyCommand.Add(btnMagnify);
            this.reduceCommand.Add(btnReduce);
            this.optimizeCommand.Add(btnOptimize);
            this.originalRatioCommand.Add(chkOriginalRatio);
            // The top strip flows left to right in exactly this order.
            top.Controls.AddRange(new Control[] { radLine, radPoint, btnLineClear, btnMagnify, btnReduce, btnOptimize, chkOriginalRatio });

            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // RightToLeft flow puts Cancel at the right edge, OK to its left and the value label
            // left of OK.
            buttons.Controls.AddRange(new Control[] { btnCancel, this.btnOK, this.lblValue });
            this.CancelButton = btnCancel;
            // The Fill chart is added before both strips, so it is docked last and fills the space
            // between them.
            this.Controls.Add(this.chart);
            this.Controls.Add(top);
            this.Controls.Add(buttons);
        }

        public M3DChartControl Chart
        {
            get { return this.chart; }
        }

        public M3DChartCursor FollowCursor
        {
            get { return this.followCursor; }
        }

        public CommandComponent MagnifyCommand
        {
            get { return this.magnifyCommand; }
        }

        public CommandComponent ReduceCommand
        {
            get { return this.reduceCommand; }
        }

        public CommandComponent OptimizeCommand
        {
            get { return this.optimizeCommand; }
        }

        public CheckedCommandComponent OriginalRatioCommand
        {
            get { return this.originalRatioCommand; }
        }

        public SelectedCommandComponent<OperationType> OperationTypeCommand
        {
            get { return this.operationTypeCommand; }
        }

        public CommandComponent LineClearCommand
        {
            get { return this.lineClearCommand; }
        }

        /// <summary>求めた基準高さの表示</summary>
        public string ValueText
        {
            // The value label is write-only from outside and auto-sizes to the text it is given.
            set { this.lblValue.Text = value; }
        }

        /// <summary>基準高さが求まっているときだけ OK できる</summary>
        public bool AcceptEnabled
        {
            // While disabled, the OK button cannot be clicked, so the dialog cannot close with OK
            // through it.
            set { this.btnOK.Enabled = value; }
        }
    }
}
