/*
 * A user control that shows one of six result panels for the current profile chart mode, passes
 * each measurement result to its panel, and hands its buttons and check boxes to command sets.
 * ShowValueControl decides which panel is visible; the Show*Result methods only fill panels and do
 * not change visibility. BindCommands must be called by the owner to connect the controls to
 * commands. On Load the two group boxes are stretched and the setting button is right-aligned.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.D3 {
    public partial class D3ProfileControl : UserControl, ID3ProfileControl, IControlPalette {
        /// <summary>
        /// Last mode passed to ShowValueControl.
        /// </summary>
        private ProfileChartModeIndex mode;

        public D3ProfileControl() {
            this.InitializeComponent();

            // Runs after InitializeComponent because the panels are created there; the control
            // starts with only the basic profile panel visible.
            this.ShowValueControl(ProfileChartModeIndex.Basic);
        }

        public bool RoughnessVisible
        {
            get { return this.ucProfileValue.RoughnessVisible; }
            set { this.ucProfileValue.RoughnessVisible = value; }
        }

        /// <summary>
        /// Each panel is visible only when the mode equals its value, so at most one panel shows; a
        /// mode matching none of the six hides them all.
        /// </summary>
        public void ShowValueControl(ProfileChartModeIndex _mode) 
        {
            this.mode = _mode;

            this.ucProfileValue.Visible = this.mode == ProfileChartModeIndex.Basic;
            this.ucProfileComparisonValue.Visible = this.mode == ProfileChartModeIndex.Comparison;
            this.ucAngleValue.Visible = this.mode == ProfileChartModeIndex.Angle;
            this.ucRadiusValue.Visible = this.mode == ProfileChartModeIndex.Radius;
            this.ucStepHighValue.Visible = this.mode == ProfileChartModeIndex.StepHigh;
            this.ucWidthValue.Visible = this.mode == ProfileChartModeIndex.Width;
        }

        public void ShowProfileResult(ProfileValueText value)
        {
            this.ucProfileValue.ShowResult(value);
        }

        public void ShowProfileComparisonResult(ProfileComparisonValueText value)
        {
            this.ucProfileComparisonValue.ShowResult(value);
        }

        public void ShowAngleResult(string _angleResult)
        {
            this.ucAngleValue.ShowResult(_angleResult);
        }

        public void ShowRadiusResult(string _radiusResult)
        {
            this.ucRadiusValue.ShowResult(_radiusResult);
        }

        public void ShowStepHighResult(string _stepHighResult)
        {
            this.ucStepHighValue.ShowResult(_stepHighResult);
        }

        public void ShowWidthResult(string _width1, string _width2)
        {
            this.ucWidthValue.ShowResult(_width1, _width2);
        }

        /// <summary>
        /// Slicer, mark, label, setting and cursor controls go to the D3 profile set, CSV saving to
        /// the chart set, and the add button to the result list set.
        /// </summary>
        internal void BindCommands(D3ProfileCommandSet _commands, ProfileChartCommandSet _chartCommands, ResultListCommandSet _resultListCommands) 
        {
            _commands.MemoryCommand.Add(this.btnMemorySlicer);
            _commands.RestoreCommand.Add(this.btnRestoreSlicer);
            _commands.ShowProfileMarkCommand.Add(this.chkShowProfileMark);
            _commands.LabelVisibleCommand.Add(this.chkLabelVisible);
            _commands.SettingCommand.Add(this.btnSetting);
            _commands.PointHeightLabelVisibleCommand.Add(this.chkPointHeightLabelVisible);
            _commands.HorizontalCursorVisibleCommand.Add(this.chkHorizontalCursorVisible);
            _commands.VerticalCursorVisibleCommand.Add(this.chkVerticalCursorVisible);

            _chartCommands.SaveProfileCsvCommand.Add(this.btnSaveCsv);

            _resultListCommands.AddCommand.Add(this.btnAdd);
        }

        private void D3ProfileControl_Load(object sender, EventArgs e)
        {
            // Keeps the left margin on both sides: with a client width of 300 and Left 6, the
            // width becomes 288. This runs once at Load, not on later resizes.
            this.groupBox1.Width = (this.ClientSize.Width - (this.groupBox1.Left * 2));
            this.groupBox2.Width = (this.ClientSize.Width - (this.groupBox2.Left * 2));
            // Right-aligns the button using groupBox1's left margin as its right margin.
            this.btnSetting.Left = this.ClientSize.Width - this.btnSetting.Width - this.groupBox1.Left;
        }

        #region IControlPalette
        /// <summary>
        /// Explicit implementation that passes straight through to the control's own Enabled and
        /// Visible.
        /// </summary>
        bool IControlPalette.Enabled
        {
            get => this.Enabled;
            set => this.Enabled = value;
        }

        bool IControlPalette.Visible
        {
            get => this.Visible;
            set => this.Visible = value;
        }
        #endregion
    }
}
