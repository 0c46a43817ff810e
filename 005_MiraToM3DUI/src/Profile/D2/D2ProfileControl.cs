/*
 * Hosts the editing and result controls of a two-dimensional profile panel. The constructor builds
 * the layout and shows the basic result panel. A caller then picks which result panel is visible
 * with ShowValueControl and pushes text into it through the matching Show*Result method.
 * BindCommands hands each button, check box, radio button and up-down control to a command from
 * the three passed command sets. The Load handler stretches the layout to the control's width.
 */
using System;

using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Profile.Angle;
using MiraTo.M3DUI.Profile.Radius;
using MiraTo.M3DUI.Profile.StepHigh;
using MiraTo.M3DUI.Profile.Width;

namespace MiraTo.M3DUI.Profile.D2
{
    /// <summary>
    /// Class D2ProfileControl
    /// </summary>
    public partial class D2ProfileControl : UserControl, ID2ProfileControl, IControlPalette
    {
        /// <summary>
        /// Last mode passed to ShowValueControl; only that method writes it.
        /// </summary>
        private ProfileChartModeIndex mode;

        /// <summary>
        /// 構築
        /// </summary>
        public D2ProfileControl()
        {
            InitializeComponent();

            // Runs after InitializeComponent, because the result panels it hides must already
            // exist.
            ShowValueControl(ProfileChartModeIndex.Basic);
        }

        /// <summary>
        /// Set roughness visible.
        /// </summary>
        public bool RoughnessVisible
        {
            get
            {
                // Forwards to the basic result panel, which the designer sets to true.
                return ucProfileValue.RoughnessVisible;
            }
            set
            {
                ucProfileValue.RoughnessVisible = value;
            }
        }

        /// <summary>
        /// Sets visibility from the mode: Comparison shows only ucProfileComparisonValue and hides
        /// the other five panels. A mode that matches none of the six leaves every panel hidden.
        /// </summary>
        public void ShowValueControl(ProfileChartModeIndex _mode)
        {
            mode = _mode;
            ucProfileValue.Visible = mode == ProfileChartModeIndex.Basic;
            ucProfileComparisonValue.Visible = mode == ProfileChartModeIndex.Comparison;

            ucAngleValue.Visible = mode == ProfileChartModeIndex.Angle;
            ucRadiusValue.Visible = mode == ProfileChartModeIndex.Radius;
            ucStepHighValue.Visible = mode == ProfileChartModeIndex.StepHigh;
            ucWidthValue.Visible = mode == ProfileChartModeIndex.Width;
        }
        /// <summary>
        /// Writes to the basic panel even while it is hidden, so results can be filled before the
        /// mode is switched.
        /// </summary>
        public void ShowProfileResult(ProfileValueText value)
        {
            ucProfileValue.ShowResult(value);
        }
        public void ShowProfileComparisonResult(ProfileComparisonValueText value)
        {
            ucProfileComparisonValue.ShowResult(value);
        }
        public void ShowAngleResult(string _angleResult)
        {
            ucAngleValue.ShowResult(_angleResult);
        }

        public void ShowRadiusResult(string _radiusResult)
        {
            ucRadiusValue.ShowResult(_radiusResult);
        }

        public void ShowStepHighResult(string _stepHighResult)
        {
            ucStepHighValue.ShowResult(_stepHighResult);
        }

        /// <summary>
        /// Width results come as two separate strings, passed in the same order.
        /// </summary>
        public void ShowWidthResult(string _width1, string _width2)
        {
            ucWidthValue.ShowResult(_width1, _width2);
        }

        /// <summary>
        /// Binds the commands.
        /// </summary>
        /// <param name="_commands">The _commands.</param>
        /// <param name="_chartCommands">The _chart commands.</param>
        /// <param name="_resultListCommands">The _result list commands.</param>
        internal void BindCommands(
            D2ProfileCommandSet _commands
            , ProfileChartCommandSet _chartCommands
            , ResultListCommandSet _resultListCommands)
        {
            //edit mode
            _commands.EditModeCommand.AddControl(
                new RadioButton[]
                { 
                    radLineFree, radLineHorizontal, radLineVertical
                }
                , new EditModeIndex[]
                {
                    EditModeIndex.Free, EditModeIndex.Horizontal, EditModeIndex.Vertical
                });
            //edit start
            _commands.LineCountCommand.Add(nudLineCount);
            // Each control is added to exactly one command. The edit-mode radio buttons above are
            // paired with EditModeIndex values by array position, so both arrays must keep the
            // same order.
            _commands.ParallelLinesCommand.Add(chkParallelLines);
            _commands.SetNewBaseLineCommand.Add(btnNewBaseLine);
            _commands.VisibleDirectProfileCommand.Add(chkDirectProfile);
            _commands.LabelVisibleCommand.Add(chkLabelVisible);
            _commands.SettingCommand.Add(btnSetting);

            _commands.CenterOfCircleCommand.Add(btnCenterOfCircle);
            _commands.HeightMeasuredPointVisibleCommand.Add(chkHeightMeasuredPointVisible);
            _commands.PointHeightLabelVisibleCommand.Add(chkHeightMeasuredLabelVisible);
            _commands.HeightMeasuredFigureVisibleCommand.Add(chkHeightMeasuredFigureVisible);
            _commands.LineThroughTwoPointsCommand.Add(chkLineThroughTwoPoints);
            _commands.VerticalCursorVisibleCommand.Add(chkCursorVisible);

            //chart
            _chartCommands.SaveProfileCsvCommand.Add(btnSaveCsv);
            //result list
            _resultListCommands.AddCommand.Add(btnAdd);
        }

        private void D2ProfileControl_Load(object sender, EventArgs e)
        {
            // Keeps equal margins on both sides: with a client width of 300 and Left of 6, the
            // width becomes 288.
            groupBox1.Width = ClientSize.Width - groupBox1.Left * 2;
            groupBox4.Width = ClientSize.Width - groupBox4.Left * 2;

            // Right-aligns the button with groupBox1's margin: 300 - 75 - 6 gives a Left of 219.
            btnSetting.Left = ClientSize.Width - btnSetting.Width - groupBox1.Left;
        }

        /// <summary>
        /// Explicit interface members forward to the control's own Enabled and Visible, so palette
        /// code and form code share one state.
        /// </summary>
        bool IControlPalette.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool IControlPalette.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
    }
}
