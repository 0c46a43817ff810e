/*
 * Runs the modal point-height settings dialog that edits the application's result-label setting.
 * An editor binds that setting to the form's color combo boxes and text-property control. Any edit
 * enables the Apply command; Apply writes the values and disables it again, and OK writes them
 * once more on close. Begin and End bracket the dialog, with End in a finally block so it runs
 * even if the dialog throws.
 */
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.PointHeight;

namespace MiraTo.M3DApp.PointHeight
{
    internal class PointHeightSettingCtrler
    {
        #region ■ Constructor

        public PointHeightSettingCtrler()
        {
        }

        #endregion

        #region ■ Methods

        //-----------------------------------------------------------------------------
        // 概　要： 設定処理
        // 備　考： なし
        //-----------------------------------------------------------------------------
        public void DoSetup(ApplicationSetting setting)
        {
            using (var form = M3DFactory.Instance.CreatePointHeightSettingForm()) {
                using (var resultLabelEditor = new MeasurementResultLabelSettingEditor(setting.MeasurementResultLabel,
                    form.BackColorComboBox, form.SelectedBackColorComboBox, form.TextPropertySettingCtrl)) {
                    // Starts disabled, so Apply becomes available only after a value changes.
                    form.ApplyCommand.Enabled = false;
                    resultLabelEditor.ValueChanged += (sender, e) => {
                        form.ApplyCommand.Enabled = true;
                    };
                    form.ApplyCommand.Execute += (sender, e) => {
                        resultLabelEditor.ApplyValue();
                        form.ApplyCommand.Enabled = false;
                    };

                    resultLabelEditor.Begin();
                    try {
                        // Cancel writes nothing more, but values already written with Apply stay
                        // written.
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            resultLabelEditor.ApplyValue();
                        }
                    } finally {
                        resultLabelEditor.End();
                    }
                }
            }
        }

        #endregion
    }
}
