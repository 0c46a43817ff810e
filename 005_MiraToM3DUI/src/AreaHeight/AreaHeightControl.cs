/*
 * Shows five height statistics and links the ROI radio buttons, check boxes and buttons to command
 * sets. The constructor gathers the caption labels and value labels into two arrays. ShowResult
 * uses those arrays to move the value column left when text runs past the group box. OnLoad widens
 * both group boxes to fit the client area.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.AreaHeight
{
  /// <summary>
  /// Control for the AreaHeight part.
  /// </summary>
  public partial class AreaHeightControl : UserControl, IAreaHeightControl, IControlPalette
  {
    /// <summary>
    /// Only the right edges of these labels are read, to keep moved value labels clear of the
    /// captions.
    /// </summary>
    private Label[] captionLabels;
    private Label[] valueLabels;

    /// <summary>
    /// Initializes a new instance of the <see cref="MiraTo.M3DUI.AreaHeight.AreaHeightControl"/> class.
    /// </summary>
    public AreaHeightControl()
    {
      this.InitializeComponent();

      // Set the text for the ROI tooltip.
      this.toolTipRoi.SetToolTip(this.radRoiRectangle, RoiToolTip.RectangleRoi);
      this.toolTipRoi.SetToolTip(this.radRoiEllipse, RoiToolTip.EllipseRoi);
      this.toolTipRoi.SetToolTip(this.radRoiFree, RoiToolTip.FreeRoi);

      this.captionLabels = new Label[] { this.label1, this.label2, this.label3, this.label4, this.label6 };
      this.valueLabels = new Label[] { this.lblMax, this.lblMin, this.lblMean, this.lblMedian, this.lblStandardDeviation };
    }

    /// <summary>
    /// Show the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void ShowResult(AreaHeightValueText value)
    {
      this.lblMax.Text = value.Max;
      this.lblMin.Text = value.Min;
      this.lblMean.Text = value.Mean;
      this.lblMedian.Text = value.Median;
      this.lblStandardDeviation.Text = value.StandardDeviation;

      this.grpMeasurement.Refresh();

      var captionRight = this.captionLabels.Select(lbl => lbl.Right).Max();
      // Example: group width 200, widest value 80, rightmost caption edge 130 gives left 120,
      // which is raised to 131. Value labels then start one pixel past the captions, even if that
      // still overflows.
      if (this.valueLabels.Select(lbl => lbl.Right).Max() > this.grpMeasurement.Width)
      {
        var maxLabelWidth = this.valueLabels.Select(lbl => lbl.Width).Max();
        var left = this.grpMeasurement.Width - maxLabelWidth;
        left = Math.Max(left, captionRight + 1);
        foreach (var label in this.valueLabels)
        {
          label.Left = left;
        }
      }
    }

    internal void BindCommands(AreaHeightCommandSet _commands, ResultListCommandSet _resultListCommands)
    {
      // The three radio buttons pair in order with Ellipse, Rectangle and Free.
      _commands.RoiCommand.AddControl(new RadioButton[] { this.radRoiEllipse, this.radRoiRectangle, this.radRoiFree }, RoiIndex.Ellipse, RoiIndex.Rectangle, RoiIndex.Free);
      _commands.LabelVisibleCommand.Add(this.chkLabelVisible);
      _commands.AllMeasurementAreaVisibleCommand.Add(this.chkAllMeasAreaVisible);
      _commands.SettingCommand.Add(this.btnSetting);
      _resultListCommands.AddCommand.Add(this.btnAdd);
    }

    #region Override
    /// <summary>
    /// OnLoad override event.
    /// </summary>
    /// <param name="e">E.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Gives equal margins on both sides, since the width is the client width minus twice the
      // left offset.
      this.grpMeasurement.Width = this.ClientSize.Width - this.grpMeasurement.Left * 2;
      this.groupBox1.Width = this.ClientSize.Width - this.groupBox1.Left * 2;
    }
    #endregion

    /// <summary>
    /// Explicit implementations forward to the inherited Control properties.
    /// </summary>
    bool IControlPalette.Enabled { get => this.Enabled; set => this.Enabled = value; }
    bool IControlPalette.Visible { get => this.Visible; set => this.Visible = value; }
  }
}
