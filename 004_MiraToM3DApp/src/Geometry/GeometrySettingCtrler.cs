using System;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.Geometry;

namespace MiraTo.M3DApp.Geometry
{
    /// <summary>
    /// Control class of setting Geometry.
    /// </summary>
    internal class GeometrySettingCtrler
    {
        #region Variables
        private GeometrySetting setting;
        private GeometrySettingForm form;
        private MeasurementResultLabelSettingEditor resultLabelEditor;
        #endregion

        #region Events
        /// <summary>
        /// The event when reflecting the values set from the form to the Setting class is started.
        /// </summary>
        public event EventHandler SettingApplying;
        /// <summary>
        /// The event after reflecting the values set from the form to the Setting class has finished.
        /// </summary>
        public event EventHandler SettingApplied;
        #endregion

        #region CtrlSetting
        /// <summary>
        /// Execute the setting processing.
        /// </summary>
        /// <param name="_setting">The setting class</param>
        /// <param name="_measurementResultLabel">The setting of measurement result label</param>
        public void DoSetup(GeometrySetting _setting, MeasurementResultLabelSetting _measurementResultLabel)
        {
            // Kept in a field so the event handlers can reach the form; disposed at the end of the
            // using block.
            using (GeometrySettingForm form = this.form = M3DFactory.Instance.CreateGeometrySettingForm())
            {
                this.setting = _setting;

                // Initial colors are set before the ValueChanged handlers are attached, so loading
                // them does not enable Apply.
                form.ObjectColorComboBox.Color = this.setting.AreaColor;
                form.SelectedColorComboBox.Color = this.setting.SelectedAreaColor;
                form.D3CutterColorComboBox.Color = this.setting.D3CutterColor;

                form.ObjectColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.SelectedColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.D3CutterColorComboBox.ValueChanged += this.Form_ValueChanged;

                form.ApplyCommand.Execute += this.ApplyCommand_Execute;
                // Apply stays disabled until some value changes.
                form.ApplyCommand.Enabled = false;

                using (MeasurementResultLabelSettingEditor resultLabelEditor = this.resultLabelEditor = new MeasurementResultLabelSettingEditor(
                    _measurementResultLabel,
                    form.ResultLabelBackColorComboBox, form.ResultLabelSelectedBackColorComboBox, form.ResultLabelTextPropertySettingCtrl))
                {
                    resultLabelEditor.ValueChanged += this.Form_ValueChanged;
                    resultLabelEditor.Begin();
                    try
                    {
                        // Only OK applies on close; Cancel keeps whatever the Apply button already
                        // applied.
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Apply();
                        }
                    }
                    finally
                    {
                        // Detached and ended even if the dialog throws.
                        resultLabelEditor.ValueChanged -= this.Form_ValueChanged;
                        resultLabelEditor.End();
                    }
                }
            }

            //After the dialogue is hidden
            this.form = null;
            // Cleared so the controller keeps no reference to the setting or the editor after the
            // dialog.
            this.setting = null;
            this.resultLabelEditor = null;
        }
        /// <summary>
        /// Applies the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyCommand_Execute(object sender, EventArgs e)
        {
            Apply();
            // Disabled again until the next change.
            this.form.ApplyCommand.Enabled = false;
        }
        /// <summary>
        /// Applies the settings.
        /// </summary>
        private void Apply()
        {
            // SettingApplying comes before any change, and SettingApplied is raised in finally, so
            // listeners always get both, even when applying throws.
            if (SettingApplying != null)
            {
                SettingApplying(this, EventArgs.Empty);
            }
            
            try
            {
                // The three color changes are batched into one update.
                this.setting.BeginUpdate();
                try
                {
                    this.setting.AreaColor = this.form.ObjectColorComboBox.Color;
                    this.setting.SelectedAreaColor = this.form.SelectedColorComboBox.Color;
                    this.setting.D3CutterColor = this.form.D3CutterColorComboBox.Color;
                }
                finally
                {
                    this.setting.EndUpdate();
                }

                // Label values are applied after the geometry update has ended.
                this.resultLabelEditor.ApplyValue();
            }
            finally
            {
                if (SettingApplied != null)
                {
                    SettingApplied(this, EventArgs.Empty);
                }
            }
            
        }
        /// <summary>
        ///  Called when the control's value has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_ValueChanged(object sender, EventArgs e)
        {
            this.form.ApplyCommand.Enabled = true;
        }
        #endregion
    }
}
