/*
 * Keeps the threshold slider, the upper and lower numeric value commands and the two D3Cutter
 * planes in step. It also enables the parameters according to the selected target. A change on any
 * control updates the cutter height, updates the matching control with its handler detached so the
 * change does not come back, narrows the opposite value command's range so that lower never passes
 * upper, and raises ThresholdChanged. SetValueToSettings reads the current state into a
 * NoiseCutParameter, taking the heights from the cutters.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DUI.Edit;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.ViewerModel;
using System.Drawing;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    internal class NoiseCutUIController : IDisposable
    {
        /// <summary>
        /// Only its slope, intercept and unit string are used here, and only to configure the value
        /// commands.
        /// </summary>
        private Calibration gCalibration;
        
        private NoiseCutCommandSet command;
        private TwinSlideControl thresholdSlider;
        private D3Cutter upperCutter;
        private D3Cutter lowerCutter;

        /// <summary>
        /// Both value commands start with the slider's full range: upper at the maximum and lower
        /// at the minimum. The handlers are subscribed last, so these starting values do not run
        /// them.
        /// </summary>
        public NoiseCutUIController(NoiseCutCommandSet command, TwinSlideControl thresholdSlider, D3Cutter upperCutter, D3Cutter lowerCutter, Calibration gCalibration, int decimalDigits)
        {
            this.command = command;
            this.gCalibration = gCalibration;
            this.upperCutter = upperCutter;
            this.lowerCutter = lowerCutter;
            this.thresholdSlider = thresholdSlider;

            int min = thresholdSlider.Minimum;
            int max = thresholdSlider.Maximum;
            const int Inc = 1;
            command.UpperParamControl.ValueCommand.SetCoefficient(gCalibration.Slope, gCalibration.Intercept);
            command.UpperParamControl.ValueCommand.DecimalPlaces = decimalDigits;
            command.UpperParamControl.ValueCommand.Minimum = min;
            command.UpperParamControl.ValueCommand.Maximum = max;
            command.UpperParamControl.ValueCommand.Increment = Inc;
            command.UpperParamControl.ValueCommand.AddAcceleration(2, 500);
            command.UpperParamControl.ValueCommand.Value = max;
            command.UpperParamControl.SetUnitString(gCalibration.UnitString);
            command.LowerParamControl.ValueCommand.SetCoefficient(gCalibration.Slope, gCalibration.Intercept);
            command.LowerParamControl.ValueCommand.DecimalPlaces = decimalDigits;
            command.LowerParamControl.ValueCommand.Minimum = min;
            command.LowerParamControl.ValueCommand.Maximum = max;
            command.LowerParamControl.ValueCommand.Increment = Inc;
            command.LowerParamControl.ValueCommand.AddAcceleration(2, 500);
            command.LowerParamControl.ValueCommand.Value = min;
            command.LowerParamControl.SetUnitString(gCalibration.UnitString);
            // The start state enables the parameters only for Outer, while
            // TargetCommand_Execute disables them only for Inner.
            if (command.TargetCommand.SelectedValue == NoiseCutTarget.Outer)
            {
                command.UpperParamControl.SetParameterEnabled(true);
                command.LowerParamControl.SetParameterEnabled(true);
            }
            else
            {
                command.UpperParamControl.SetParameterEnabled(false);
                command.LowerParamControl.SetParameterEnabled(false);
            }

            // The cutters take their colours and starting heights from the slider, not from the
            // value commands.
            SetCutter(this.upperCutter, this.lowerCutter);

            command.TargetCommand.Execute += TargetCommand_Execute;
            command.UpperParamControl.ValueCommand.Execute += UpperValueCommand_Execute;
            command.LowerParamControl.ValueCommand.Execute += LowerValueCommand_Execute;
            thresholdSlider.UpperChanged += ThresholdSlider_UpperChanged;
            thresholdSlider.LowerChanged += ThresholdSlider_LowerChanged;
        }

        /// <summary>
        /// Only unsubscribes and drops references. The cutters belong to
        /// NoiseCutRealDataController, which disposes them in its Uninitialize.
        /// </summary>
        public void Dispose()
        {
            if (command != null)
            {
                command.TargetCommand.Execute -= TargetCommand_Execute;
                command.UpperParamControl.ValueCommand.Execute -= UpperValueCommand_Execute;
                command.LowerParamControl.ValueCommand.Execute -= LowerValueCommand_Execute;
                command = null;
            }
            if (thresholdSlider != null)
            {
                thresholdSlider.UpperChanged -= ThresholdSlider_UpperChanged;
                thresholdSlider.LowerChanged -= ThresholdSlider_LowerChanged;
                thresholdSlider = null;
            }
        }

        public event EventHandler ThresholdChanged;

        /// <summary>
        /// The heights come from the cutters, so the clamped values from the value handlers are
        /// what reach the settings.
        /// </summary>
        public void SetValueToSettings(NoiseCutParameter settings)
        {
            settings.Target = command.TargetCommand.SelectedValue;
            settings.DoCutUpper = command.UpperParamControl.ApplyCommand.Checked;
            settings.UpperAlgorithm = command.UpperParamControl.AlgorithmCommand.SelectedValue;
            settings.UpperCutHeight = upperCutter.Height;
            settings.DoCutLower = command.LowerParamControl.ApplyCommand.Checked;
            settings.LowerAlgorithm = command.LowerParamControl.AlgorithmCommand.SelectedValue;
            settings.LowerCutHeight = lowerCutter.Height;
        }

        /// <summary>
        /// Replaces the cutters and copies the slider's current colours and positions into them.
        /// </summary>
        public void SetCutter(D3Cutter upperCutter, D3Cutter lowerCutter)
        {
            this.upperCutter = upperCutter;
            this.lowerCutter = lowerCutter;
            this.upperCutter.Color = thresholdSlider.UpperColor;
            this.upperCutter.Height = thresholdSlider.Upper;
            this.lowerCutter.Color = thresholdSlider.LowerColor;
            this.lowerCutter.Height = thresholdSlider.Lower;
        }

        private void TargetCommand_Execute(object sender, EventArgs e)
        {
            if (command.TargetCommand.SelectedValue == NoiseCutTarget.Inner)
            {
                command.UpperParamControl.SetParameterEnabled(false);
                command.LowerParamControl.SetParameterEnabled(false);
            }
            else
            {
                command.UpperParamControl.SetParameterEnabled(true);
                command.LowerParamControl.SetParameterEnabled(true);
            }
        }
        /// <summary>
        /// The upper value command's own handler is detached while its Value is set, so
        /// UpperValueCommand_Execute does not run for this change. The lower command's maximum then
        /// follows the new upper height.
        /// </summary>
        private void ThresholdSlider_UpperChanged(object sender, EventArgs e)
        {
            upperCutter.Height = thresholdSlider.Upper;
            command.UpperParamControl.ValueCommand.Execute -= UpperValueCommand_Execute;
            command.UpperParamControl.ValueCommand.Value = upperCutter.Height;
            command.UpperParamControl.ValueCommand.Execute += UpperValueCommand_Execute;
            command.LowerParamControl.ValueCommand.Execute -= LowerValueCommand_Execute;
            command.LowerParamControl.ValueCommand.Maximum = upperCutter.Height;
            command.LowerParamControl.ValueCommand.Execute += LowerValueCommand_Execute;
            
            if (ThresholdChanged != null)
            {
                ThresholdChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Mirror of the upper case: the lower value command follows the slider, and the upper
        /// command's minimum becomes the new lower height.
        /// </summary>
        private void ThresholdSlider_LowerChanged(object sender, EventArgs e)
        {
            lowerCutter.Height = thresholdSlider.Lower;
            command.LowerParamControl.ValueCommand.Execute -= LowerValueCommand_Execute;
            command.LowerParamControl.ValueCommand.Value = lowerCutter.Height;
            command.LowerParamControl.ValueCommand.Execute += LowerValueCommand_Execute;
            command.UpperParamControl.ValueCommand.Execute -= UpperValueCommand_Execute;
            command.UpperParamControl.ValueCommand.Minimum = lowerCutter.Height;
            command.UpperParamControl.ValueCommand.Execute += UpperValueCommand_Execute;

            if (ThresholdChanged != null)
            {
                ThresholdChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clamps the typed value so it never goes below the lower cutter. For example, with lower
        /// at 300, a typed 250 sets the slider and the upper cutter to 300. The displayed value
        /// command itself is not rewritten here.
        /// </summary>
        private void UpperValueCommand_Execute(object sender, EventArgs e)
        {
            int value = command.UpperParamControl.ValueCommand.Value;
            if (value < lowerCutter.Height)
            {
                value = lowerCutter.Height;
            }
            // The lower command's maximum is changed with its handler detached, so narrowing the
            // range cannot trigger LowerValueCommand_Execute.
            command.LowerParamControl.ValueCommand.Execute -= LowerValueCommand_Execute;
            command.LowerParamControl.ValueCommand.Maximum = value;
            command.LowerParamControl.ValueCommand.Execute += LowerValueCommand_Execute;
            
            thresholdSlider.Upper = value;
            upperCutter.Height = value;

            if (ThresholdChanged != null)
            {
                ThresholdChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clamps the value so it never goes above the upper cutter. For example, with upper at
        /// 500, a typed 600 becomes 500; the upper command's minimum then follows that value.
        /// </summary>
        private void LowerValueCommand_Execute(object sender, EventArgs e)
        {
            int value = command.LowerParamControl.ValueCommand.Value;
            if (value > upperCutter.Height)
            {
                value = upperCutter.Height;
            }
            command.UpperParamControl.ValueCommand.Execute -= UpperValueCommand_Execute;
            command.UpperParamControl.ValueCommand.Minimum = value;
            command.UpperParamControl.ValueCommand.Execute += UpperValueCommand_Execute;

            thresholdSlider.Lower = value;
            lowerCutter.Height = value;

            if (ThresholdChanged != null)
            {
                ThresholdChanged(this, EventArgs.Empty);
            }
        }
    }
}
