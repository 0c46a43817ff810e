/*
 * Shows a modal settings dialog for line-line intersection drawing, point-height drawing and
 * result labels, and writes the edited values back into ApplicationSetting. DoSetup holds the
 * setting, renderer, form and label editor in fields only while the dialog is open, so that the
 * Apply button handler and the OK path can reach them. Any change in the controls or the label
 * editor enables the Apply button. Applying, from the button or from OK, clones each setting
 * group, fills the clone from the controls and assigns it back while rendering is suspended.
 */
namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    using System;
    using System.Windows.Forms;
    using MiraTo.M3DApp.Common;
    using MiraTo.M3DApp.Common.MeasurementResult;
    using MiraTo.M3DApp.Special;
    using MiraTo.M3DUI;
    using MiraTo.M3DUI.PointHeightEx.LineIntersection;

    /// <summary>
    /// 線・線2交点設定ダイアログを表示するコントローラです。
    /// </summary>
    internal class LineIntersectionSettingController
    {
        /// <summary>
        /// These four fields are set only for the duration of DoSetup and are null otherwise, so
        /// Apply and the event handlers must run only while the dialog is shown.
        /// </summary>
        private ApplicationSetting setting;
        private IViewerControlRenderer viewerRenderer;
        private LineIntersectionSettingForm form;
        private MeasurementResultLabelSettingEditor resultLabelEditor;
        /// <summary>
        /// ダイアログを表示させて、設定処理を行います。
        /// </summary>
        /// <param name="_setting">アプリケーション設定。</param>
        /// <param name="_viewerRenderer">画像表示用Renderer。</param>
        public void DoSetup(ApplicationSetting _setting, IViewerControlRenderer _viewerRenderer)
        {
            this.viewerRenderer = _viewerRenderer;
            // The form goes into the field as well as the using variable so that the handlers can
            // reach it; the using block disposes it when the dialog closes.
            using (LineIntersectionSettingForm form = this.form = M3DFactory.Instance.CreateLineIntersectionSettingForm())
            {
                this.setting = _setting;

                LineIntersectionSetting s = this.setting.LineIntersection;
                // The controls are filled before the ValueChanged handlers below are attached, so
                // loading the current values cannot enable the Apply button.
                this.SetDataToControl(s.LineDrawingSetting, s.SelectedLineDrawingSetting, form.LineCtrl);
                this.SetDataToControl(this.setting.HeightMeasurement.PointDrawing, this.setting.HeightMeasurement.SelectedPointDrawing, form.PointHeightCtrl);

                form.LineCtrl.ValueChanged += new EventHandler(this.Form_ValueChanged);
                form.PointHeightCtrl.ValueChanged += new EventHandler(this.Form_ValueChanged);
                form.ApplyCommand.Execute += new EventHandler(this.ApplyCommand_Execute);
                // Apply stays disabled until a control reports a change, and it is disabled again
                // after each apply.
                form.ApplyCommand.Enabled = false;

                using (MeasurementResultLabelSettingEditor resultLabelEditor = this.resultLabelEditor = new MeasurementResultLabelSettingEditor(this.setting.MeasurementResultLabel, form.LabelBackColorComboBox, form.LabelSelectedBackColorComboBox, form.LabelTextPropertySettingCtrl))
                {
                    resultLabelEditor.ValueChanged += new EventHandler(this.Form_ValueChanged);
                    // Begin is paired with End in the finally block, so the label editor's editing
                    // session is closed even if showing the dialog throws.
                    resultLabelEditor.Begin();
                    try
                    {
                        // Cancel skips this final apply, but values already applied with the Apply
                        // button stay in the setting.
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            this.Apply();
                        }
                    }
                    finally
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // by target and method, so this detaches the handler added earlier.
                        resultLabelEditor.ValueChanged -= new EventHandler(this.Form_ValueChanged);
                        form.ApplyCommand.Execute -= new EventHandler(this.ApplyCommand_Execute);
                        form.LineCtrl.ValueChanged -= new EventHandler(this.Form_ValueChanged);
                        form.PointHeightCtrl.ValueChanged -= new EventHandler(this.Form_ValueChanged);
                        resultLabelEditor.End();
                    }
                }
            }
            // Clearing the fields drops the references to the disposed form and to the caller's
            // setting and renderer; a later DoSetup assigns all of them again.
            this.form = null;
            this.setting = null;
            this.resultLabelEditor = null;
            this.viewerRenderer = null;
        }
        /// <summary>
        /// 適用コマンド実行時の処理です。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">イベント情報。</param>
        private void ApplyCommand_Execute(object sender, EventArgs e)
        {
            this.Apply();
            // After applying, the button waits for the next change, so pressing it twice in a row
            // does nothing new.
            this.form.ApplyCommand.Enabled = false;
        }

        /// <summary>
        /// 値を適用します。
        /// </summary>
        private void Apply()
        {
            // A new object serves only as the token that pairs this SuspendRender with the
            // ResumeRender in the finally block.
            var suspendState = new object();
            this.viewerRenderer.SuspendRender(suspendState);
            try
            {
                // The change is built on a clone and assigned as a whole, so the edit goes through
                // the property setter; if reading a control throws, the current setting object is
                // left unchanged.
                LineIntersectionSetting setting = (LineIntersectionSetting)this.setting.LineIntersection.Clone();
                this.SetDataFromControl(setting.LineDrawingSetting, setting.SelectedLineDrawingSetting, this.form.LineCtrl);
                this.setting.LineIntersection = setting;

                // Point drawing for height measurement is edited in this same dialog and is stored
                // in HeightMeasurement, not in LineIntersection.
                HeightMeasurementSetting setting2 = (HeightMeasurementSetting)this.setting.HeightMeasurement.Clone();
                this.SetDataFromControl(setting2.PointDrawing, setting2.SelectedPointDrawing, this.form.PointHeightCtrl);
                this.setting.HeightMeasurement = setting2;

                this.resultLabelEditor.ApplyValue();
            }
            finally
            {
                this.viewerRenderer.ResumeRender(suspendState);
            }
        }

        /// <summary>
        /// フォームの値変更通知を受け取った時に呼ばれるハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">発生したイベント。</param>
        private void Form_ValueChanged(object sender, EventArgs e)
        {
            // A change in either drawing control or in the label editor enables Apply.
            this.form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// 各コントロールに設定を反映させます。
        /// </summary>
        /// <param name="standard">通常時状態の設定。</param>
        /// <param name="selected">選択時状態の設定。</param>
        /// <param name="control">操作用コントロール。</param>
        private void SetDataToControl(PointDrawingSetting standard, PointDrawingSetting selected, PointDrawingSettingControl control)
        {
            // Only the standard state's width and size are shown; the selected state contributes
            // only its color.
            control.LineWidthCommand.Value = standard.LineWidth;
            control.SizeCommand.Value = standard.Size;
            control.StandardColorControl.Color = standard.Color;
            control.SelectecColorControl.Color = selected.Color;
        }
        /// <summary>
        /// 各コントロールから設定を得ます。
        /// </summary>
        /// <param name="standard">通常時状態の設定。</param>
        /// <param name="selected">選択時状態の設定。</param>
        /// <param name="control">操作用コントロール。</param>
        private void SetDataFromControl(PointDrawingSetting standard, PointDrawingSetting selected, PointDrawingSettingControl control)
        {
            //  通常時
            standard.LineWidth = (int)control.LineWidthCommand.Value;
            standard.Size = (int)control.SizeCommand.Value;
            standard.Color = control.StandardColorControl.Color;
            //  選択時
            selected.LineWidth = (int)control.LineWidthCommand.Value;
            selected.Size = (int)control.SizeCommand.Value;
            selected.Color = control.SelectecColorControl.Color;
        }
        /// <summary>
        /// 各コントロールに設定を反映させます。
        /// </summary>
        /// <param name="standard">通常時状態の設定。</param>
        /// <param name="selected">選択時状態の設定。</param>
        /// <param name="control">操作用コントロール。</param>
        private void SetDataToControl(LineDrawingSetting standard, LineDrawingSetting selected, LineDrawingSettingControl control)
        {
            // Only the standard line width is shown; the selected state contributes only its
            // color.
            control.LineWidthCommand.Value = standard.Width;
            control.StandardColorControl.Color = standard.Color;
            control.SelectecColorControl.Color = selected.Color;
        }
        /// <summary>
        /// 各コントロールから設定を得ます。
        /// </summary>
        /// <param name="standard">通常時状態の設定。</param>
        /// <param name="selected">選択時状態の設定。</param>
        /// <param name="control">操作用コントロール。</param>
        private void SetDataFromControl(LineDrawingSetting standard, LineDrawingSetting selected, LineDrawingSettingControl control)
        {
            //  通常時
            standard.Width = (int)control.LineWidthCommand.Value;
            standard.Color = control.StandardColorControl.Color;
            //  選択時
            selected.Width = (int)control.LineWidthCommand.Value;
            selected.Color = control.SelectecColorControl.Color;
        }
    }
}
