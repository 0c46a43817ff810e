/*
 * Runs the modal area height settings dialog. DoSetup fills the form from the current setting and
 * attaches handlers. It then shows the dialog and applies the edits on OK or on the Apply command,
 * and detaches everything in finally. A Transparent back color means area painting is off, so the
 * paint toggle and the color combo's enabled state are derived from it, and the other way round
 * when reading back. Apply builds a new AreaHeightSetting from a clone of the current one, assigns
 * it, and applies the label editor. This happens while the viewer's rendering is suspended. The
 * fields hold state only for the span of one DoSetup call.
 */
using System;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Special;
using System.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.AreaHeight {
	internal class AreaHeightSettingController {

		private ApplicationSetting setting;
		private IViewerControlRenderer viewerRenderer;
		private AreaHeightSettingForm form;
		private MeasurementResultLabelSettingEditor resultLabelEditor;

		public AreaHeightSettingController() {
		}

		public void DoSetup( ApplicationSetting _setting, IViewerControlRenderer _viewerRenderer ) {
			this.viewerRenderer = _viewerRenderer;
			// The form is kept in a field so that the event handlers, which run while the dialog
			// is open, can reach it.
			using ( AreaHeightSettingForm fm = this.form = M3DFactory.Instance.CreateAreaHeightSettingForm() ) {
				this.setting = _setting;
				// A Transparent back color means "no fill": the toggle is off and the color combo
				// keeps its own default value.
				if ( this.setting.AreaHeight.ResultAreaDrawing.BackColor == Color.Transparent ) {
					form.ResultAreaPaintEnabled.SelectedValue = false;
					form.ResultAreaColorComboBox.Enabled = false;
				}
				else {
					form.ResultAreaPaintEnabled.SelectedValue = true;
					form.ResultAreaColorComboBox.Enabled = true;
					form.ResultAreaColorComboBox.Color = this.setting.AreaHeight.ResultAreaDrawing.BackColor;
				}
				form.ResultLineColorComboBox.Color = this.setting.AreaHeight.ResultAreaDrawing.LineColor;
				form.ResultLineWidth.Value = this.setting.AreaHeight.ResultAreaDrawing.LineWidth;
				if ( this.setting.AreaHeight.SelectedAreaDrawing.BackColor == Color.Transparent ) {
					form.SelectedAreaPaintEnabled.SelectedValue = false;
					form.SelectedAreaColorComboBox.Enabled = false;
				}
				else {
					form.SelectedAreaPaintEnabled.SelectedValue = true;
					form.SelectedAreaColorComboBox.Enabled = true;
					form.SelectedAreaColorComboBox.Color = this.setting.AreaHeight.SelectedAreaDrawing.BackColor;
				}
				form.SelectedLineColorComboBox.Color = this.setting.AreaHeight.SelectedAreaDrawing.LineColor;
				form.SelectedLineWidth.Value = this.setting.AreaHeight.SelectedAreaDrawing.LineWidth;

				// Handlers are attached only after the controls are filled, so filling them cannot
				// run Form_ValueChanged.
				form.ResultAreaPaintEnabled.Execute += this.Form_ValueChanged;
				form.ResultAreaColorComboBox.ValueChanged += this.Form_ValueChanged;
				form.ResultLineColorComboBox.ValueChanged += this.Form_ValueChanged;
				form.ResultLineWidth.Execute += this.Form_ValueChanged;
				form.SelectedAreaPaintEnabled.Execute += this.Form_ValueChanged;
				form.SelectedAreaColorComboBox.ValueChanged += this.Form_ValueChanged;
				form.SelectedLineColorComboBox.ValueChanged += this.Form_ValueChanged;
				form.SelectedLineWidth.Execute += this.Form_ValueChanged;
				form.ApplyCommand.Execute += this.ApplyCommand_Execute;

				// Apply starts disabled and is enabled by the first edit.
				form.ApplyCommand.Enabled = false;

				using ( MeasurementResultLabelSettingEditor re = this.resultLabelEditor = new MeasurementResultLabelSettingEditor(
					this.setting.MeasurementResultLabel,
					form.ResultLabelBackColorComboBox,
					form.ResultLabelSelectedBackColorComboBox,
					form.ResultLabelTextPropertySettingCtrl ) ) {

					resultLabelEditor.ValueChanged += this.Form_ValueChanged;
					// Begin and End bracket the label editor's use; End runs in finally so it runs
					// even if the dialog throws.
					resultLabelEditor.Begin();
					try {
						if ( fm.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
							// OK applies the current edits even if Apply was already pressed.
							Apply();
						}
					}
					finally {
						resultLabelEditor.ValueChanged -= this.Form_ValueChanged;
						form.ApplyCommand.Execute -= this.ApplyCommand_Execute;
						form.ResultAreaPaintEnabled.Execute -= this.Form_ValueChanged;
						form.ResultAreaColorComboBox.ValueChanged -= this.Form_ValueChanged;
						form.ResultLineColorComboBox.ValueChanged -= this.Form_ValueChanged;
						form.ResultLineWidth.Execute -= this.Form_ValueChanged;
						form.SelectedAreaPaintEnabled.Execute -= this.Form_ValueChanged;
						form.SelectedAreaColorComboBox.ValueChanged -= this.Form_ValueChanged;
						form.SelectedLineColorComboBox.ValueChanged -= this.Form_ValueChanged;
						form.SelectedLineWidth.Execute -= this.Form_ValueChanged;

						resultLabelEditor.End();
					}
				}
			}
			// The fields are cleared so that no reference to the disposed form or to the setting
			// outlives the dialog.
			this.form = null;
			this.setting = null;
			this.resultLabelEditor = null;
			this.viewerRenderer = null;
		}

		private AreaHeightSetting GetAreaHeightSetting( AreaHeightSettingForm f ) {
			// Working on a clone keeps the current setting unchanged until the new object is
			// assigned in Apply.
			AreaHeightSetting result = (AreaHeightSetting)this.setting.AreaHeight.Clone();
			if ( f.ResultAreaPaintEnabled.SelectedValue ) {
				result.ResultAreaDrawing.BackColor = f.ResultAreaColorComboBox.Color;
			}
			else {
				// An unchecked paint toggle is stored as Transparent, which is the value the
				// dialog reads back as "paint off".
				result.ResultAreaDrawing.BackColor = Color.Transparent;
			}
			result.ResultAreaDrawing.LineColor = f.ResultLineColorComboBox.Color;
			result.ResultAreaDrawing.LineWidth = (int)f.ResultLineWidth.Value;
			if ( f.SelectedAreaPaintEnabled.SelectedValue ) {
				result.SelectedAreaDrawing.BackColor = f.SelectedAreaColorComboBox.Color;
			}
			else {
				result.SelectedAreaDrawing.BackColor = Color.Transparent;
			}
			result.SelectedAreaDrawing.LineColor = f.SelectedLineColorComboBox.Color;
			result.SelectedAreaDrawing.LineWidth = (int)f.SelectedLineWidth.Value;
			return result;
		}

		private void ApplyCommand_Execute( object sender, EventArgs e ) {
			Apply();
			// Apply is disabled again until the next edit.
			this.form.ApplyCommand.Enabled = false;
		}

		private void Apply() {
			// A fresh object serves as the token that pairs this SuspendRender with its
			// ResumeRender.
			object lockObject = new object();
			this.viewerRenderer.SuspendRender( lockObject );
			try {
				this.setting.AreaHeight = this.GetAreaHeightSetting( this.form );
				this.resultLabelEditor.ApplyValue();
			}
			finally {
				// Rendering resumes even if building or applying the setting throws.
				this.viewerRenderer.ResumeRender( lockObject );
			}
		}

		private void Form_ValueChanged( object sender, EventArgs e ) {
			// Any edit, including a paint toggle change, enables Apply. Each color combo is
			// enabled only while its paint toggle is on.
			this.form.ApplyCommand.Enabled = true;
			this.form.ResultAreaColorComboBox.Enabled = this.form.ResultAreaPaintEnabled.SelectedValue;
			this.form.SelectedAreaColorComboBox.Enabled = this.form.SelectedAreaPaintEnabled.SelectedValue;
		}
	}
}
