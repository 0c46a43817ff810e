/*
 * Runs the modal dialog for editing the display settings of the relative point, the point height
 * and the result labels. DoSetup loads the current settings into the form controls, wires the
 * change and Apply handlers, and shows the dialog, applying the values if it closes with OK. The
 * Apply button applies them without closing the dialog. The fields live only for one DoSetup call
 * and are cleared afterwards, so Apply and the handlers work only while the dialog is open.
 */
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	class RelativePointSettingController
	{
		ApplicationSetting setting;
		IViewerControlRenderer viewerRenderer;
		RelativePointSettingForm form;
		MeasurementResultLabelSettingEditor resultLabelEditor;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="_setting"></param>
		/// <param name="_viewerRenderer"></param>
		public void DoSetup(ApplicationSetting _setting, IViewerControlRenderer _viewerRenderer)
		{
			viewerRenderer = _viewerRenderer;
			using (form = M3DFactory.Instance.CreateRelativePointSettingForm())
			{
				setting = _setting;
				SetDataToControl(setting.HeightMeasurement.PointDrawing, setting.HeightMeasurement.SelectedPointDrawing, form.PointHeightCtrl);
				// The relative-point control gets no selected setting, so only its standard color
				// control is filled.
				SetDataToControl(setting.RelativePoint.RelativePointDrawingSetting, null, form.RelativePointCtrl);

				form.RelativePointCtrl.ValueChanged += new System.EventHandler(Form_ValueChanged);
				form.PointHeightCtrl.ValueChanged += new System.EventHandler(Form_ValueChanged);

				form.ApplyCommand.Execute += new System.EventHandler(ApplyCommand_Execute);
				// Apply starts disabled, is enabled by any value change, and is disabled again
				// after each apply.
				form.ApplyCommand.Enabled = false;

				using (this.resultLabelEditor = new MeasurementResultLabelSettingEditor(setting.MeasurementResultLabel,
					form.LabelBackColorComboBox,
					form.LabelSelectedBackColorComboBox,
					form.LabelTextPropertySettingCtrl))
				{
					resultLabelEditor.ValueChanged += new System.EventHandler(Form_ValueChanged);
					// Begin before the dialog and End in finally bracket the label editor's
					// session, even if showing or applying throws.
					resultLabelEditor.Begin();
					try
					{
						if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							Apply();
						}
					}
					finally
					{
						// Removing a handler with a newly created delegate works because delegates
						// for the same method on the same instance compare equal.
						resultLabelEditor.ValueChanged -= new System.EventHandler(Form_ValueChanged);

						form.ApplyCommand.Execute -= new System.EventHandler(ApplyCommand_Execute);

						form.PointHeightCtrl.ValueChanged -= new System.EventHandler(Form_ValueChanged);
						form.RelativePointCtrl.ValueChanged -= new System.EventHandler(Form_ValueChanged);

						resultLabelEditor.End();
					}
				}
			}


			form = null;
			setting = null;
			resultLabelEditor = null;
			viewerRenderer = null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ApplyCommand_Execute(object sender, System.EventArgs e)
		{
			Apply();
			form.ApplyCommand.Enabled = false;
		}
		/// <summary>
		/// 
		/// </summary>
		void Apply()
		{
			object lockObj = new object();
			// Rendering is suspended across all the setting changes and resumed in finally, even
			// if one of them throws.
			viewerRenderer.SuspendRender(lockObj);
			try
			{
				//設定値の適用
				PointDrawingSetting relativePointDrawingSetting = setting.RelativePoint.RelativePointDrawingSetting.Clone();
				SetDataFromControl(relativePointDrawingSetting, null, form.RelativePointCtrl);
				setting.RelativePoint.RelativePointDrawingSetting = relativePointDrawingSetting;

				HeightMeasurementSetting heightMeasurementSeting = (HeightMeasurementSetting)setting.HeightMeasurement.Clone();
				SetDataFromControl(heightMeasurementSeting.PointDrawing, heightMeasurementSeting.SelectedPointDrawing, form.PointHeightCtrl);
				setting.HeightMeasurement = heightMeasurementSeting;

				this.resultLabelEditor.ApplyValue();
			}
			finally
			{
				viewerRenderer.ResumeRender(lockObj);
			}
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_ValueChanged(object sender, System.EventArgs e)
		{
			form.ApplyCommand.Enabled = true;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="standard"></param>
		/// <param name="selected"></param>
		/// <param name="control"></param>
		void SetDataToControl(PointDrawingSetting standard, PointDrawingSetting selected, M3DUI.PointDrawingSettingControl control)
		{
			// Line width and size come from the standard setting when one is given, otherwise from
			// the selected one; each color control is filled only from its own setting.
			if (standard != null)
			{
				control.LineWidthCommand.Value = standard.LineWidth;
				control.SizeCommand.Value = standard.Size;
			}
			else
			{
				control.LineWidthCommand.Value = selected.LineWidth;
				control.SizeCommand.Value = selected.Size;
			}

			if (standard != null)
			{
				control.StandardColorControl.Color = standard.Color;
			}
			if (selected != null)
			{
				control.SelectecColorControl.Color = selected.Color;
			}
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="standard"></param>
		/// <param name="selected"></param>
		/// <param name="control"></param>
		void SetDataFromControl(PointDrawingSetting standard, PointDrawingSetting selected, M3DUI.PointDrawingSettingControl control)
		{
			// The control has a single line width and a single size, so when both settings are
			// given they receive the same two values and differ only in color. For example, width
			// 2 and size 14 go to both.
			if (standard != null)
			{
				standard.LineWidth = (int)control.LineWidthCommand.Value;
				standard.Size = (int)control.SizeCommand.Value;
				standard.Color = control.StandardColorControl.Color;
			}
			if (selected != null)
			{
				selected.LineWidth = (int)control.LineWidthCommand.Value;
				selected.Size = (int)control.SizeCommand.Value;
				selected.Color = control.SelectecColorControl.Color;
			}
		}
	}
}
