/*
 * Runs the modal circle settings dialog. DoSetup loads the circle line, element point and centre
 * point styles, plus the label settings, into the form and enables Apply on any change. On Apply
 * or OK the edited values are written back into ApplicationSetting. The fields hold the dialog,
 * settings and renderer only for the duration of DoSetup and are cleared afterwards, so Apply and
 * the handlers are valid only while the dialog is open.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.PointHeightEx.Circle;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    /// <summary>
    /// 円の設定ダイアログのコントローラ
    /// </summary>
    class CircleSettingController
    {
        private ApplicationSetting setting;
        private IViewerControlRenderer viewerRenderer;
        private CircleSettingForm form;
        private MeasurementResultLabelSettingEditor resultLabelEditor;


        /// <summary>
        /// ダイアログを開いて設定を行います。 
        /// OKが押された際は、設定内容を対象アイテムに反映します。
        /// </summary>
        public void DoSetup(ApplicationSetting _setting, IViewerControlRenderer _viewerRenderer)
        {
            this.viewerRenderer = _viewerRenderer;
            // The form is disposed when the dialog closes; its centre-point row edits the
            // height-measurement point styles, not circle styles.
            using (form = M3DFactory.Instance.CreateCircleSettingForm())
            {
                this.setting = _setting;

                CircleSetting circle = setting.Circle;
                SetDataToControl(circle.CircleDrawingSetting, circle.SelectedCircleDrawingSetting, form.CircleLineCtrl);
                SetDataToControl(circle.ElementDrawingSetting, circle.SelectedElementDrawingSetting, form.ElementPointsCtrl);

                SetDataToControl(setting.HeightMeasurement.PointDrawing, setting.HeightMeasurement.SelectedPointDrawing, form.PointHeightCtrl);
                form.CircleLineCtrl.ValueChanged += Form_ValueChanged;
                form.ElementPointsCtrl.ValueChanged += Form_ValueChanged;
                form.PointHeightCtrl.ValueChanged += Form_ValueChanged;
                form.ApplyCommand.Execute += ApplyCommand_Execute;
                // Apply stays disabled until a style control or the label editor reports a change.
                form.ApplyCommand.Enabled = false;

                using (resultLabelEditor = new MeasurementResultLabelSettingEditor(
                    setting.MeasurementResultLabel, form.LabelBackColorComboBox, form.LabelSelectedBackColorComboBox, form.LabelTextPropertySettingCtrl))
                {
                    resultLabelEditor.ValueChanged += Form_ValueChanged;

                    // Begin and End bracket the label editor's session, and End runs in finally
                    // even if the dialog or Apply throws.
                    resultLabelEditor.Begin();
                    try
                    {
                        // OK applies the current values even if Apply was already pressed;
                        // cancelling keeps whatever an earlier Apply wrote.
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Apply();
                        }
                    }
                    finally
                    {
                        resultLabelEditor.ValueChanged -= Form_ValueChanged;
                        form.ApplyCommand.Execute -= ApplyCommand_Execute;
                        form.CircleLineCtrl.ValueChanged -= Form_ValueChanged;
                        form.ElementPointsCtrl.ValueChanged -= Form_ValueChanged;
                        form.PointHeightCtrl.ValueChanged -= Form_ValueChanged;
                        resultLabelEditor.End();
                    }
                }
            }

            form = null;
            setting = null;
            resultLabelEditor = null;
            this.viewerRenderer = null;
        }

        private void ApplyCommand_Execute(object sender, EventArgs e)
        {
            Apply();
            // Apply is disabled again until the next edit.
            form.ApplyCommand.Enabled = false;
        }

        private void Apply()
        {
            // A fresh object serves as the context token, so ResumeRender pairs with this
            // SuspendRender call.
            object context = new object();
            viewerRenderer.SuspendRender(context);
            try
            {
                // The circle and height settings are edited as clones and then assigned back
                // whole, so the live settings are replaced only after all form values have been
                // read.
                CircleSetting newSetting = (CircleSetting)setting.Circle.Clone();
                SetDataFromControl(newSetting.CircleDrawingSetting, newSetting.SelectedCircleDrawingSetting, form.CircleLineCtrl);
                SetDataFromControl(newSetting.ElementDrawingSetting, newSetting.SelectedElementDrawingSetting, form.ElementPointsCtrl);
                setting.Circle = newSetting;

                HeightMeasurementSetting newHeightMeasurementSetting = (HeightMeasurementSetting)setting.HeightMeasurement.Clone();
                SetDataFromControl(newHeightMeasurementSetting.PointDrawing, newHeightMeasurementSetting.SelectedPointDrawing, form.PointHeightCtrl);
                setting.HeightMeasurement = newHeightMeasurementSetting;
                resultLabelEditor.ApplyValue();
            }
            finally
            {
                this.viewerRenderer.ResumeRender(context);
            }
        }

        private void Form_ValueChanged(object sender, EventArgs e)
        {
            form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// The form shows only the standard style's width and size, since SetDataFromControl writes
        /// them to both styles.
        /// </summary>
        private void SetDataToControl(PointDrawingSetting standard, PointDrawingSetting selected, MiraTo.M3DUI.PointDrawingSettingControl control)
        {
            control.LineWidthCommand.Value = standard.LineWidth;
            control.SizeCommand.Value = standard.Size;
            control.StandardColorControl.Color = standard.Color;
            control.SelectecColorControl.Color = selected.Color;
        }

        /// <summary>
        /// The selected style takes the same line width and size as the standard one, and only its
        /// colour comes from a separate control. For example, width 3 and size 12 in the form give
        /// both styles width 3 and size 12.
        /// </summary>
        private void SetDataFromControl(PointDrawingSetting standard, PointDrawingSetting selected, MiraTo.M3DUI.PointDrawingSettingControl control)
        {
            standard.LineWidth = (int)control.LineWidthCommand.Value;
            standard.Size = (int)control.SizeCommand.Value;
            standard.Color = control.StandardColorControl.Color;

            selected.LineWidth = (int)control.LineWidthCommand.Value;
            selected.Size = (int)control.SizeCommand.Value;
            selected.Color = control.SelectecColorControl.Color;
        }

        private void SetDataToControl(LineDrawingSetting standard, LineDrawingSetting selected, MiraTo.M3DUI.LineDrawingSettingControl control)
        {
            control.LineWidthCommand.Value = standard.Width;
            control.StandardColorControl.Color = standard.Color;
            control.SelectecColorControl.Color = selected.Color;
        }

        /// <summary>
        /// As with the point styles, the selected line shares the standard width and differs only
        /// in colour.
        /// </summary>
        private void SetDataFromControl(LineDrawingSetting standard, LineDrawingSetting selected, MiraTo.M3DUI.LineDrawingSettingControl control)
        {
            standard.Width = (int)control.LineWidthCommand.Value;
            standard.Color = control.StandardColorControl.Color;

            selected.Width = (int)control.LineWidthCommand.Value;
            selected.Color = control.SelectecColorControl.Color;
        }
    }
}
