/*
 * Initialize wraps the DataEditController in a MultipleEditHelper, begins the edit, fills the
 * dialog inputs from the document's calibration and the optional setting, and hooks the commands;
 * Uninitialize ends the edit and unhooks them. Initialize may run only once while a form is bound,
 * and SetSetting must come before it to take effect. Preview and OK both go through DoFilter,
 * which undoes the earlier preview and tags the new edit with the values it used. OK compares that
 * tag with the current inputs to decide whether to apply again.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Edit.HeightDistortionCorrection
{
	/// <summary>
	/// Drives the height distortion correction dialog over the document's height data
	/// (HeightDistortionCorrectionExecutor does the correction). Preview applies the correction (an earlier preview is undone first), OK keeps it, and any
	/// other close undoes the whole edit.
	/// </summary>
	public class HeightDistortionCorrectionRealDataController : IHeightDistortionCorrectionController
	{
		/// <summary>
		/// form and myForm are the same object seen through two types.
		/// </summary>
		private Form form;
		private IHeightDistortionCorrectionForm myForm;
		private MultipleEditHelper dataEditController;
		private HeightDistortionCorrectionSetting setting;
		/// <summary>
		/// Not read by this class.
		/// </summary>
		private bool modelessDialog = true;

		public bool ModelessDialog
		{
			get { return modelessDialog; }
			set { modelessDialog = value; }
		}

		public bool IsNeedFreezeDocument
		{
			get { return false; }
		}

		public bool Initialize(Form form, DataEditController dataEditController)
		{
			// Any form that is not an IHeightDistortionCorrectionForm throws ArgumentException.
			if (form is IHeightDistortionCorrectionForm)
			{
				return Initialize((IHeightDistortionCorrectionForm)form, dataEditController);
			}
			else
			{
				throw new ArgumentException();
			}
		}

		public bool Initialize(IHeightDistortionCorrectionForm form, DataEditController dataEditController)
		{
			// A second Initialize while a form is bound throws.
			if (this.form != null)
			{
				throw new InvalidOperationException();
			}

			this.dataEditController = new MultipleEditHelper(dataEditController);
			// The checker takes the height backup that a new preview and Cancel restore (it asks for
			// no work memory).
			if (!this.dataEditController.BeginEdit(Smoothing.SmoothingExecutor.GetMemorySize(), false, false, false))
			{
				// On failure the form is left unbound and no handlers are hooked.
				return false;
			}

			myForm = form;
			this.form = (Form)form;

			// Needs myForm and dataEditController set, since it reads both.
			InitializeCommands();

			HeightDistortionCorrectionCommandSet command = myForm.CommandSet;
			command.CenterOfImage.Execute += CenterOfImage_Execute;
			command.PreviewCommand.Execute += PreviewCommand_Execute;
			command.OKCommand.Execute += OKCommand_Execute;
			command.CancelCommand.Execute += CancelCommand_Execute;
			this.form.FormClosing += form_FormClosing;

			return true;
		}

		/// <summary>
		/// The dialog starts from this setting (values converted to the document's units), and OK
		/// writes the applied values back into it.
		/// </summary>
		public void SetSetting(HeightDistortionCorrectionSetting setting)
		{
			this.setting = setting;
		}

		public void Uninitialize()
		{
			if (dataEditController != null)
			{
				dataEditController.EndEdit();
				dataEditController = null;
			}
			if (form != null)
			{
				HeightDistortionCorrectionCommandSet command = myForm.CommandSet;
				command.CenterOfImage.Execute -= CenterOfImage_Execute;
				command.PreviewCommand.Execute -= PreviewCommand_Execute;
				command.OKCommand.Execute -= OKCommand_Execute;
				command.CancelCommand.Execute -= CancelCommand_Execute;
				form.FormClosing -= form_FormClosing;

				form = null;
				myForm = null;
			}
		}

		private void InitializeCommands()
		{
			D3MeasurementDocument document = dataEditController.Document;
			Calibration xyCalibration = document.Calibration;
			Calibration zCalibration = document.GCalibration;
			System.Drawing.Size size = document.Data.ModelData.ImageSize;
			int decimalDigits = document.Data.ApplicationData.DecimalDigits;
			HeightDistortionCorrectionCommandSet command = myForm.CommandSet;

			command.CenterX.ValueInputControl.SetCoefficient(xyCalibration.Slope, xyCalibration.Intercept);
			command.CenterX.ValueInputControl.DecimalPlaces = decimalDigits;
			command.CenterX.ValueInputControl.Minimum = 0;
			command.CenterX.ValueInputControl.Maximum = size.Width - 1;
			command.CenterX.UnitString = xyCalibration.UnitString;
			command.CenterY.ValueInputControl.SetCoefficient(xyCalibration.Slope, xyCalibration.Intercept);
			command.CenterY.ValueInputControl.DecimalPlaces = decimalDigits;
			command.CenterY.ValueInputControl.Minimum = 0;
			command.CenterY.ValueInputControl.Maximum = size.Height - 1;
			command.CenterY.UnitString = xyCalibration.UnitString;

			// Distance reaches the image diagonal, aberration the whole height range.
			command.Distance.ValueInputControl.DecimalPlaces = decimalDigits;
			// Example: a 640 x 480 image with slope 0.5 gives sqrt(640² + 480²) = 800 pixels, so
			// 400 units.
			command.Distance.ValueInputControl.Maximum = (decimal)(Math.Sqrt((double)size.Width * size.Width + (double)size.Height * size.Height) * xyCalibration.Slope);
			command.Distance.UnitString = xyCalibration.UnitString;
			command.Aberration.ValueInputControl.DecimalPlaces = decimalDigits;
			command.Aberration.ValueInputControl.Maximum = (decimal)(HeightData.MaxValue * zCalibration.Slope);
			command.Aberration.UnitString = zCalibration.UnitString;

			// The centre starts at the image centre; a stored setting with both unit names
			// replaces it below.
			CenterOfImage_Execute(this, EventArgs.Empty);
			// The setting is used only when both unit names are present, since the values are
			// converted from those units.
			if (setting != null && !string.IsNullOrEmpty(setting.DistanceUnit) && !string.IsNullOrEmpty(setting.AberrationUnit))
			{
				command.CenterX.ValueInputControl.Value = Math.Min(setting.Center.X, size.Width - 1);
				command.CenterY.ValueInputControl.Value = Math.Min(setting.Center.Y, size.Height - 1);
				// Distance goes to the XY unit and aberration to the Z unit, matching the unit
				// strings the inputs show.
				decimal distance = (decimal)Calibration.Convert(setting.Distance, Calibration.ParseUnit(setting.DistanceUnit), xyCalibration.Unit);
				decimal aberration = (decimal)Calibration.Convert(setting.Aberration, Calibration.ParseUnit(setting.AberrationUnit), zCalibration.Unit);
				// Stored values larger than the current image allows are clamped to the input
				// maximums.
				command.Distance.ValueInputControl.Value = Math.Min(distance, command.Distance.ValueInputControl.Maximum);
				command.Aberration.ValueInputControl.Value = Math.Min(aberration, command.Aberration.ValueInputControl.Maximum);
			}
		}

		private HeightDistortionCorrectionSetting GetParameter()
		{
			D3MeasurementDocument document = dataEditController.Document;
			HeightDistortionCorrectionCommandSet command = myForm.CommandSet;
			// The document's unit names are stored with the values, so a saved setting can be
			// converted when loaded for another document.
			return new HeightDistortionCorrectionSetting
			{
				Center = new System.Drawing.Point(command.CenterX.ValueInputControl.Value, command.CenterY.ValueInputControl.Value),
				Distance = (double)command.Distance.ValueInputControl.Value,
				DistanceUnit = document.Calibration.Unit.ToString(),
				Aberration = (double)command.Aberration.ValueInputControl.Value,
				AberrationUnit = document.GCalibration.Unit.ToString(),
			};
		}

		private void CenterOfImage_Execute(object sender, EventArgs e)
		{
			System.Drawing.Size size = dataEditController.Document.Data.ModelData.ImageSize;
			HeightDistortionCorrectionCommandSet command = myForm.CommandSet;
			// Integer division: a width of 641 gives 320.
			command.CenterX.ValueInputControl.Value = size.Width / 2;
			command.CenterY.ValueInputControl.Value = size.Height / 2;
		}

		private void PreviewCommand_Execute(object sender, EventArgs e)
		{
			try
			{
				DoFilter();
			}
			finally
			{
				// Queued with BeginInvoke so the owner and dialog are raised after this handler
				// has finished, even when DoFilter fails.
				form.BeginInvoke(new MethodInvoker(delegate
				{
					form.Owner.Activate();
					form.BringToFront();
				}));
			}
		}

		/// <summary>
		/// The last preview is kept when the dialog values have not changed since it ran.
		/// </summary>
		private void OKCommand_Execute(object sender, EventArgs e)
		{
			bool success;
			HeightDistortionCorrectionSetting parameter = GetParameter();
			// No preview yet, so the correction is applied now.
			if (dataEditController.FilterEditingType == null)
			{
				success = DoFilter();
			}
			else
			{
				// The tag holds the parameter of the last successful DoFilter.
				EditingTypeHeightDistortionCorrecttion lastEditingType = dataEditController.FilterEditingType.GetLastEditingType<EditingTypeHeightDistortionCorrecttion>();
				HeightDistortionCorrectionSetting last = (HeightDistortionCorrectionSetting)lastEditingType.Tag;
				// Units are not compared; both sides use the document's units.
				if (last.Center != parameter.Center || last.Distance != parameter.Distance || last.Aberration != parameter.Aberration)
				{
					success = DoFilter();
				}
				else
				{
					success = true;
				}
			}
			// On failure the dialog stays open so the values can be changed.
			if (!success)
			{
				return;
			}

			if (setting != null)
			{
				// GetParameter does not fill FormLocation, so the stored dialog position is kept.
				parameter.FormLocation = setting.FormLocation;
				setting.Copy(parameter);
			}
			// DialogResult is set to OK before Close, so form_FormClosing keeps the edit.
			form.DialogResult = DialogResult.OK;
			form.Close();
		}

		private void CancelCommand_Execute(object sender, EventArgs e)
		{
			form.DialogResult = DialogResult.Cancel;
			form.Close();
		}

		private void form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel, the close box or any other close that is not OK restores the heights.
			if (form.DialogResult != DialogResult.OK)
			{
				dataEditController.CancelEdit();
			}
		}

		/// <summary>
		/// Returns true when the correction was applied; when the values give no usable sphere the
		/// heights are left as they were and the failure is reported.
		/// </summary>
		private bool DoFilter()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				D3MeasurementDocument document = dataEditController.Document;

				bool haveLastOperation = false;
				if (dataEditController.FilterEditingType != null)
				{
					// The previous preview is undone so the correction applies to the original
					// heights instead of stacking on the last result.
					dataEditController.UndoFilter(false);
					haveLastOperation = true;
				}

				HeightDistortionCorrectionSetting parameter = GetParameter();
				dataEditController.BeginFilter();
				try
				{
					HeightDistortionCorrectionExecutor.Execute(document.Data.ModelData.HeightData, document.Calibration, document.GCalibration, parameter);
				}
				catch (VsiException)
				{
					// The executor checks the values before it changes any height.
					dataEditController.CancelFilter();
					// EndUpdate runs only on the path where the earlier preview was undone above.
					if (haveLastOperation)
					{
						document.Data.EndUpdate();
					}
					M3DMessageBox.Show(MessageResource.FilterFailed, AppProperties.M3DConfig.ApplicationTitle);
					return false;
				}

				RestorableEditingType type = new EditingTypeHeightDistortionCorrecttion();
				// Stored so OKCommand_Execute can tell whether the inputs changed since this run.
				type.Tag = parameter;
				dataEditController.EndFilter(type, null, true);
				return true;
			}
			finally
			{
				// Restored even when the executor throws something other than VsiException.
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
