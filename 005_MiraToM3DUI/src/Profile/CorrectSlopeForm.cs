/*
 * Builds the slope correction dialog. A chart shows the profile series before and after
 * correction, and two draggable vertical cursors on the bottom axis mark the range. Above the
 * chart sit a mode combo filled from CorrectSlopeModeIndex and a clear-ranges button, and OK and
 * Cancel sit below it. The form only lays out and exposes these parts. Other code fills the chart
 * through SetSeries and handles the cursors, the mode, the clear button and the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.M3DChart;
using Steema.TeeChart.Styles;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// 傾き補正のダイアログ：補正前・補正後のプロファイルのチャート、範囲の2本のカーソル、
    /// モード (CorrectSlopeModeIndex の順)、範囲クリア、OK・キャンセル
    /// </summary>
    public class CorrectSlopeForm : Form, ICorrectSlopeForm
    {
        /// <summary>
        /// Fill docking makes the chart take whatever space the top and bottom panels leave.
        /// </summary>
        private readonly M3DChartControl chart = new M3DChartControl { Dock = DockStyle.Fill };
        private readonly ComboBox cmbMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
        private readonly M3DChartColorLine cursor1 = new M3DChartColorLine();
        private readonly M3DChartColorLine cursor2 = new M3DChartColorLine();
        private readonly Button btnClearRanges = PaletteLayout.Button("Clear ranges");
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };

        public CorrectSlopeForm()
        {
            // Dialog setup is delegated to PaletteLayout, with a size of 640 by 420.
            PaletteLayout.Dialog(this, new Size(640, 420));

            // The items follow CorrectSlopeModeIndex, whose order the controller relies on.
            foreach (CorrectSlopeModeIndex mode in Enum.GetValues(typeof(CorrectSlopeModeIndex)))
            {
                // The DescriptionAttribute is looked up on the enum field with this value's name.
                // If it has none, the member name is shown instead. Enum.GetValues yields members
                // in ascending order of value.
                var description = (DescriptionAttribute)Attribute.GetCustomAttribute(typeof(CorrectSlopeModeIndex).GetField(mode.ToString()), typeof(DescriptionAttribute));
                this.cmbMode.Items.Add(description != null ? description.Description : mode.ToString());
            }
            foreach (M3DChartColorLine cursor in new[] { this.cursor1, this.cursor2 })
            {
                // Both cursors are active, draggable, lime and tied to the bottom axis, so they
                // mark positions along the profile's horizontal axis.
                cursor.Active = true;
                cursor.AllowDrag = true;
                cursor.Axis = this.chart.Axes.Bottom;
                cursor.Color = Color.Lime;
                this.chart.ColorLines.Add(cursor);
            }

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new Label { Text = "Mode", AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            top.Controls.Add(this.cmbMode);
            top.Controls.Add(this.btnClearRanges);
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With right-to-left flow, Cancel, added first, sits at the right edge and OK sits to
            // its left.
            buttons.Controls.AddRange(new Control[] { btnCancel, this.btnOK });
            // Pressing Esc closes the dialog with DialogResult.Cancel. OK closes it with
            // DialogResult.OK through its DialogResult property.
            this.CancelButton = btnCancel;
            // The chart is added first so that its Fill docking is applied after the top and
            // bottom panels dock.
            this.Controls.Add(this.chart);
            this.Controls.Add(top);
            this.Controls.Add(buttons);
        }

        public M3DChartControl ChartControl
        {
            get { return this.chart; }
        }

        public ComboBox ModeComboBox
        {
            get { return this.cmbMode; }
        }

        public M3DChartColorLine Cursor1
        {
            get { return this.cursor1; }
        }

        public M3DChartColorLine Cursor2
        {
            get { return this.cursor2; }
        }

        public Button ClearRangesButton
        {
            get { return this.btnClearRanges; }
        }

        public Button OKButton
        {
            get { return this.btnOK; }
        }

        /// <summary>補正前と補正後の線をチャートに載せる</summary>
        public void SetSeries(BaseLine beforeSeries, BaseLine afterSeries)
        {
            // The given series objects are added themselves, before first and after second.
            this.chart.Series.Add(beforeSeries);
            this.chart.Series.Add(afterSeries);
        }
    }
}
