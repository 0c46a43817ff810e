/*
 * Runs a roughness measurement on the current profile line and reapplies cutoff changes to a
 * selected roughness result. Initialize hooks the cutoff command and the line controller's create,
 * edit and select events, and Uninitialize unhooks the same four handlers. Each line event leads
 * to Measure. Measure reads the selected cutoff, builds a SimpleProfileRoughnessResult between the
 * Measuring and Measured events, and passes it out with a label. The class keeps no result itself;
 * cutoff changes modify only SelectedResult, which is set from outside.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Roughness;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.ProfileLine;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;
using CalibrationUnit = MiraTo.D3Measurement.CalibrationUnit;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Roughness
{
    internal class SimpleProfileRoughnessMeasure : ISimpleProfileMeasure
    {
        #region Fields

        /// <summary>
        /// Backing field for ProfileLine; while it is null, neither Initialize nor any line handler
        /// measures.
        /// </summary>
        private SimpleProfileLine profileLine;

        #endregion Fields

        #region Constructors

        public SimpleProfileRoughnessMeasure(SimpleProfileRoughnessCommandSet commands,
            ChartControlSet chart,
            SimpleProfileResultCollection results,
            SimpleProfileLineController profileLineController)
        {
            this.Commands = commands;
            this.Chart = chart;
            this.Results = results;
            this.ProfileLineController = profileLineController;
        }

        #endregion Constructors

        #region Events

        public event EventHandler Measuring;

        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        #endregion Events

        #region Properties

        public SimpleProfileLine ProfileLine
        {
            get => this.profileLine;
            set => this.profileLine = value;
        }

        /// <summary>
        /// Result that CutoffCommand_Execute recuts; it is ignored unless it is a
        /// SimpleProfileRoughnessResult.
        /// </summary>
        public ISimpleProfileResult SelectedResult { get; set; }

        private SimpleProfileRoughnessCommandSet Commands { get; }
        private SimpleProfileResultCollection Results { get; }
        private ChartControlSet Chart { get; }
        private SimpleProfileLineController ProfileLineController { get; }

        #endregion Properties

        #region Methods

        public void Initialize()
        {
            this.Commands.CutoffCommand.Execute += this.CutoffCommand_Execute;
            this.ProfileLineController.AfterLineCreatingEnd += this.ProfileLineController_AfterLineCreatingEnd;
            this.ProfileLineController.AfterLineEditingEnd += this.ProfileLineController_AfterLineEditingEnd;
            this.ProfileLineController.AfterLineSelecting += this.ProfileLineController_AfterLineSelecting;

            // Measures at once only when the line has no roughness result yet, so initializing
            // again over a measured line adds no second result.
            if (this.ProfileLine != null && !this.HasMeasurementResult(this.ProfileLine))
            {
                this.Measure();
            }
        }

        public void Uninitialize()
        {
            this.Commands.CutoffCommand.Execute -= this.CutoffCommand_Execute;
            this.ProfileLineController.AfterLineCreatingEnd -= this.ProfileLineController_AfterLineCreatingEnd;
            this.ProfileLineController.AfterLineEditingEnd -= this.ProfileLineController_AfterLineEditingEnd;
            this.ProfileLineController.AfterLineSelecting -= this.ProfileLineController_AfterLineSelecting;
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Asks the results collection for roughness results tied to the line; an empty array means
        /// the line has not been measured.
        /// </summary>
        private bool HasMeasurementResult(SimpleProfileLine line)
        {
            ISimpleProfileResult[] results = this.Results.GetByProfileLine<SimpleProfileRoughnessResult>(line);

            return results.Length != 0;
        }

        /// <summary>
        /// A newly created line is measured whenever a line is set, without the existing-result
        /// check that the edit and select handlers use.
        /// </summary>
        private void ProfileLineController_AfterLineCreatingEnd(object sender, EventArgs e)
        {
            if (this.ProfileLine == null)
            {
                return;
            }

            this.Measure();
        }

        /// <summary>
        /// After an edit, measures only if the line still has no roughness result.
        /// </summary>
        private void ProfileLineController_AfterLineEditingEnd(object sender, EventArgs e)
        {
            if (this.ProfileLine != null && !this.HasMeasurementResult(this.ProfileLine))
            {
                this.Measure();
            }
        }

        /// <summary>
        /// Selecting a line that was never measured measures it; a line that already has a result
        /// is left as it is.
        /// </summary>
        private void ProfileLineController_AfterLineSelecting(object sender, EventArgs e)
        {
            if (this.ProfileLine != null && !this.HasMeasurementResult(this.ProfileLine))
            {
                this.Measure();
            }
        }

        /// <summary>
        /// Exactly one of scale and ratio gets a number and the other stays NaN, which marks the
        /// mode not chosen. For example, a non-ratio selection of 0.8 mm gives a scale of 800 µm
        /// and a NaN ratio, while a ratio selection of 0.8 gives a ratio of 0.8 and a NaN scale.
        /// </summary>
        private void Measure()
        {
            ProfileRouchnessCutoffValue value = this.Commands.CutoffCommand.SelectedValue;

            double scale = double.NaN;
            double ratio = double.NaN;

            if (value.IsRatio)
            {
                ratio = value.Value;
            }
            else
            {
                scale = Calibration.Convert(value.Value, CalibrationUnit.Millimeter, CalibrationUnit.Micrometer);
            }

            this.Measuring?.Invoke(this, EventArgs.Empty);

            SimpleProfileRoughnessResult result = null;

            // The wait cursor covers only the construction of the result, and finally restores the
            // default cursor even if construction throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                result = new SimpleProfileRoughnessResult(this.ProfileLine,
                    scale,
                    ratio);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The label is anchored at the bottom-right corner of the chart's display bounds with
            // TopLeft alignment.
            Rectangle chartBounds = this.Chart.DisplayChartBounds;
            SimpleProfileResultLabel label = new SimpleProfileResultLabel(result, result.Items, ContentAlignment.TopLeft, new Point(chartBounds.Right, chartBounds.Bottom));

            this.Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(result, label));
        }

        /// <summary>
        /// Recuts the selected result with the newly chosen cutoff instead of creating a new
        /// result; nothing happens when no roughness result is selected.
        /// </summary>
        private void CutoffCommand_Execute(object sender, EventArgs e)
        {
            SimpleProfileRoughnessResult result = this.SelectedResult as SimpleProfileRoughnessResult;

            if (result != null)
            {
                ProfileRouchnessCutoffValue selectedValue = this.Commands.CutoffCommand.SelectedValue;

                if (selectedValue.IsRatio)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    try
                    {
                        // The ratio is assigned even when it is unchanged, and the chart is
                        // invalidated in finally so it repaints whether or not the assignment
                        // throws.
                        result.CutoffRatio = selectedValue.Value;
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                        this.Chart.Chart.Invalidate();
                    }
                }
                else
                {
                    double scale = Calibration.Convert(selectedValue.Value, CalibrationUnit.Millimeter, CalibrationUnit.Micrometer);

                    // Skips recomputation when the converted cutoff in micrometres equals the
                    // result's current cutoff.
                    if (result.Cutoff != scale)
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        try
                        {
                            // The ratio is cleared first, matching Measure, where the mode not in
                            // use is NaN.
                            result.CutoffRatio = double.NaN;
                            result.Cutoff = scale;
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                            this.Chart.Chart.Invalidate();
                        }
                    }
                }
            }
        }
        #endregion Methods
    }
}
