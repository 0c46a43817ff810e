/*
 * Runs a modal dialog for editing profile display settings: 2D line, angle, radius, step-height
 * and width-line colors and widths, 3D slicer color and alpha, and measurement result label
 * styling. DoSetup stores the caller's setting object and renderer in fields, creates the form,
 * loads current values into its controls, and wires change handlers that enable the Apply button
 * before showing the dialog. Apply runs from the Apply button or when the dialog closes with OK.
 * It builds a new setting from the controls and copies it into the caller's object while rendering
 * is suspended. The fields are only meaningful during DoSetup and are cleared when it returns.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.Profile;
using ViewerUI = MiraTo.M3DUI;

namespace MiraTo.M3DApp.Profile
{
    internal class D3D2ProfileSettingCtrler
    {
        public void DoSetup(D3D2ProfileSetting _d3d2ProfileSetting, MeasurementResultLabelSetting _measurementResultLabelSetting, Common.IViewerControlRenderer _renderer)
        {
            this.d3d2ProfileSetting = _d3d2ProfileSetting;
            this.renderer = _renderer;
            // The form is stored in a field before the Initialize calls, because every handler and
            // helper reads it through this.form; the using block disposes it once the dialog
            // closes.
            using (var f = this.form = M3DFactory.Instance.CreateD3D2ProfileSettingForm())
            {
                this.InitializeD2();
                this.InitializeD3();

                // ApplyCommandをfalseに
                this.form.ApplyCommand.Execute += this.ApplyCommand_Execute;
                // Apply starts disabled; the Initialize methods assign control values before
                // subscribing handlers, so loading the current settings does not enable it.
                this.form.ApplyCommand.Enabled = false;

                // DefaultCommandのイベントハンドラを追加
                this.form.DefaultCommand.Execute += new EventHandler(this.DefaultCommand_Execute);

                // The label editor takes the caller's label setting and the five label controls,
                // and is disposed when this block ends; its ValueChanged feeds the same handler as
                // the other controls.
                using (this.resultLabelEditor = new MeasurementResultLabelSettingEditor(_measurementResultLabelSetting
                    , this.form.ResultLabelBackColorComboBox
                    , this.form.ResultLabelSelectedBackColorComboBox
                    , this.form.ResultLabelFontComboBox
                    , this.form.ResultLabelFontSizeNumericUpDown
                    , this.form.ResultLabelFontColorComboBox))
                {
                    this.resultLabelEditor.ValueChanged += this.Form_ValueChanged;
                    this.resultLabelEditor.Begin();

                    // The try/finally keeps the handler detached and End called even if ShowDialog
                    // or Apply throws.
                    try
                    {
                        // Closing with OK applies the current control values. Other results skip
                        // this, but anything already applied with the Apply button stays applied.
                        if (this.form.ShowDialog() == DialogResult.OK)
                        {
                            this.Apply();
                        }
                    }
                    finally
                    {
                        this.resultLabelEditor.ValueChanged -= this.Form_ValueChanged;
                        this.resultLabelEditor.End();
                    }
                }
            }

            // ダイアログで使用していた内容を破棄する
            this.form = null;
            // Fields are cleared after the form is disposed, so handlers must not run after
            // DoSetup returns.
            this.d3d2ProfileSetting = null;
            this.resultLabelEditor = null;
        }

        /// <summary>
        /// One shared handler for every control and for the label editor: any edit makes Apply
        /// available.
        /// </summary>
        private void Form_ValueChanged(object sender, EventArgs e)
        {
            this.form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// ApplyCommandイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyCommand_Execute(object sender,EventArgs e)
        {
            // Apply already disables the button inside its own render suspension.
            this.Apply();
            this.form.ApplyCommand.Enabled = false;
        }

        /// <summary>
        /// DefaultCommandのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DefaultCommand_Execute(object sender, EventArgs e)
        {
            this.SetDefault();
            // Apply is enabled explicitly because defaults may equal the current values, and then
            // no control raises ValueChanged; the defaults reach the setting object only when
            // applied.
            this.form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// D2設定からフォーム値を更新
        /// </summary>
        private void InitializeD2()
        {
            // Control values are assigned before the ValueChanged subscriptions below, so the
            // initial load does not count as an edit.
            this.form.LineWidthUpDown.Value = this.d3d2ProfileSetting.LineWidth;
            this.form.UsualLineColorComboBox.Color = this.d3d2ProfileSetting.LineColor;
            this.form.SelectedLineColorComboBox.Color = this.d3d2ProfileSetting.SelectedLineColor;
            this.form.DirectProfileColorComboBox.Color = this.d3d2ProfileSetting.ProfileColor;

            this.form.AngleColorComboBox.Color = this.d3d2ProfileSetting.AngleColor;
            this.form.AngleWidthUpDown.Value = this.d3d2ProfileSetting.AngleWidth;

            this.form.RadiusColorComboBox.Color = this.d3d2ProfileSetting.RadiusColor;
            this.form.RadiusWidthUpDown.Value = this.d3d2ProfileSetting.RadiusWidth;

            this.form.StepHighColorComboBox.Color = this.d3d2ProfileSetting.StepHighColor;
            this.form.StepHighWidthUpDown.Value = this.d3d2ProfileSetting.StepHighWidth;

            this.form.WidthLineColorComboBox.Color = this.d3d2ProfileSetting.WidthLineColor;
            this.form.WidthLineWidthUpDown.Value = this.d3d2ProfileSetting.WidthLineWidth;

            // Twelve D2 controls share Form_ValueChanged; a control added to the form also needs a
            // line here to enable Apply.
            this.form.LineWidthUpDown.ValueChanged += this.Form_ValueChanged;
            this.form.UsualLineColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.SelectedLineColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.DirectProfileColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.AngleColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.AngleWidthUpDown.ValueChanged += this.Form_ValueChanged;
            this.form.RadiusColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.RadiusWidthUpDown.ValueChanged += this.Form_ValueChanged;
            this.form.StepHighColorComboBox.ValueChanged += this.Form_ValueChanged;
            this.form.StepHighWidthUpDown.ValueChanged += this.Form_ValueChanged;
            this.form.WidthLineWidthUpDown.ValueChanged += this.Form_ValueChanged;
            this.form.WidthLineColorComboBox.ValueChanged += this.Form_ValueChanged;
        }

        /// <summary>
        /// D3設定からフォーム値を更新
        /// </summary>
        private void InitializeD3()
        {
            this.form.SlicerColorComboBoxCtrl.Color = this.d3d2ProfileSetting.SlicerColor;
            this.form.SlicerAlpha.SelectedValue = this.d3d2ProfileSetting.SlicerAlpha;
            this.form.SlicerColorComboBoxCtrl.ValueChanged += this.Form_ValueChanged;
            // The alpha selector signals changes through Execute rather than ValueChanged.
            this.form.SlicerAlpha.Execute += this.Form_ValueChanged;
        }

        /// <summary>
        /// ダイアログの入力値をデフォルトのものにします。
        /// </summary>
        private void SetDefault()
        {
            // A new ApplicationSetting is reset to obtain defaults, so the live settings are not
            // touched here.
            var appSetting = new ApplicationSetting();
            appSetting.Reset();

            // D2設定
            var profile = appSetting.D3D2Profile;
            this.form.LineWidthUpDown.Value = profile.LineWidth;
            this.form.UsualLineColorComboBox.Color = profile.LineColor;
            this.form.SelectedLineColorComboBox.Color = profile.SelectedLineColor;
            this.form.DirectProfileColorComboBox.Color = profile.ProfileColor;

            this.form.AngleColorComboBox.Color = profile.AngleColor;
            this.form.AngleWidthUpDown.Value = profile.AngleWidth;

            this.form.RadiusColorComboBox.Color = profile.RadiusColor;
            this.form.RadiusWidthUpDown.Value = profile.RadiusWidth;

            this.form.StepHighColorComboBox.Color = profile.StepHighColor;
            this.form.StepHighWidthUpDown.Value = profile.StepHighWidth;

            this.form.WidthLineColorComboBox.Color = profile.WidthLineColor;
            this.form.WidthLineWidthUpDown.Value = profile.WidthLineWidth;

            // D3D設定
            var d3d = appSetting.D3D2Profile;
            this.form.SlicerColorComboBoxCtrl.Color = d3d.SlicerColor;
            this.form.SlicerAlpha.SelectedValue = d3d.SlicerAlpha;

            // The label editor is only non-null while DoSetup's dialog is open.
            if (this.resultLabelEditor != null)
            {
                // 計測ラベル設定
                var setting = appSetting.MeasurementResultLabel;
                this.resultLabelEditor.SetValues(setting);
            }
        }

        /// <summary>
        /// D2/D3Profilesettingの独自プロパティからProfilesettingの値を取得します。
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private D3D2ProfileSetting GenerateD3D2ProfileSetting(D3D2ProfileSettingForm f)
        {
            // Slicer values are read from this.form and the D2 values from f. Apply passes
            // this.form, so both refer to the same form.
            var d3d2ProfileSetting = new D3D2ProfileSetting()
            {
                //d3用
                SlicerColor = this.form.SlicerColorComboBoxCtrl.Color,
                SlicerAlpha = this.form.SlicerAlpha.SelectedValue,

                //d2用
                LineWidth = (int)f.LineWidthUpDown.Value,
                LineColor = f.UsualLineColorComboBox.Color,
                SelectedLineColor = f.SelectedLineColorComboBox.Color,
                ProfileColor = f.DirectProfileColorComboBox.Color,

                AngleWidth = (int)f.AngleWidthUpDown.Value,
                AngleColor = f.AngleColorComboBox.Color,

                RadiusWidth = (int)f.RadiusWidthUpDown.Value,
                RadiusColor = f.RadiusColorComboBox.Color,

                StepHighWidth = (int)f.StepHighWidthUpDown.Value,
                StepHighColor = f.StepHighColorComboBox.Color,

                WidthLineWidth = (int)f.WidthLineWidthUpDown.Value,
                WidthLineColor = f.WidthLineColorComboBox.Color

            };
            // Width controls are cast to int, so a fractional control value loses its fractional
            // part.
            return d3d2ProfileSetting;
        }

        private void Apply()
        {
            // Rendering is suspended for the duration of this using block, so the label and
            // profile updates happen before the suspension is released.
            using (renderer.SuspendRender())
            {
                // 値の変更
                this.resultLabelEditor.ApplyValue();

                // A new setting object is built from the controls and passed to Copy. The field's
                // reference is not replaced, so the object the caller passed in is the one that
                // changes.
                var newSetting = this.GenerateD3D2ProfileSetting(this.form);

                this.d3d2ProfileSetting.Copy(newSetting);
                // Disabling here covers both the Apply button and the OK path.
                this.form.ApplyCommand.Enabled = false;
            }
        }


        /// <summary>
        /// Caller-owned profile setting that Apply updates through Copy; it is set only during
        /// DoSetup.
        /// </summary>
        private D3D2ProfileSetting d3d2ProfileSetting;
        /// <summary>
        /// The dialog currently shown; it is null outside DoSetup.
        /// </summary>
        private ViewerUI.Profile.D3D2ProfileSettingForm form;
        /// <summary>
        /// Editor bridging the label controls and the caller's label setting; it is null outside
        /// DoSetup.
        /// </summary>
        private MeasurementResultLabelSettingEditor resultLabelEditor;
        /// <summary>
        /// Renderer whose rendering Apply suspends while settings change.
        /// </summary>
        private Common.IViewerControlRenderer renderer;
    }
}
