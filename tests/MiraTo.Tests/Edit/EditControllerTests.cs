using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Edit;
using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
using MiraTo.M3DApp.Edit.LevelCorrection;
using MiraTo.M3DApp.Edit.NoiseCut;
using MiraTo.M3DApp.Edit.Smoothing;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The data-process dialogs on a document, as the main window joins them: the controller is
	/// initialised with the dialog and a DataEditController of the document and its window.
	/// </summary>
	public class EditControllerTests
	{
		/// <summary>Runs the body on an open document of the data, shown in 3D in its window.</summary>
		private static void OnDocument(D3ViewerData data, Action<D3MeasurementDocument, DataEditController> body)
		{
			WindowControllerTests.WithMainForm(() =>
			{
				using (var documentForm = new DocumentForm(new DocumentFormView()))
				{
					var document = D3MeasurementDocument.FromData(data, new ApplicationSetting(), null);
					documentForm.Mode = D3DocumentFormMode.ShowD3;
					documentForm.SetData(document.Data);
					body(document, new DataEditController(AppProperties.M3DConfig.D3ViewConfig, document, documentForm));
				}
			});
		}

		// 1 um per pixel, 0.01 um per raw height step.
		private static D3ViewerData Data(int width, int height, Func<int, int, int> heights)
		{
			var data = new D3ViewerData(new Size(width, height));
			data.ModelData.Calibration = 1.0;
			data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
			data.ModelData.GCalibration = 0.01;
			data.ModelData.GCalibrationUnit = D3ViewerCalibrationUnit.um;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					data.ModelData.HeightData.SetHeight(heights(x, y), x, y);
			return data;
		}

		[Fact]
		public void HeightDistortionDialogFlattensTheBowlAndOkKeepsItsValues()
		{
			// The sag of the sphere 1 um high 10 um from the centre (5, 5) over a flat 1000.
			D3ViewerData data = Data(11, 11, (x, y) =>
				1000 + (int)Math.Round((50.5 - Math.Sqrt(50.5 * 50.5 - (x - 5) * (x - 5) - (y - 5) * (y - 5))) / 0.01));
			OnDocument(data, (document, edit) =>
			{
				using (var form = new HeightDistortionCorrectionForm())
				{
					var setting = new HeightDistortionCorrectionSetting();
					var controller = new HeightDistortionCorrectionRealDataController();
					controller.SetSetting(setting);
					Assert.True(controller.Initialize((Form)form, edit));
					var commands = form.CommandSet;
					// The dialog starts at the centre of the image.
					Assert.Equal(5, commands.CenterX.ValueInputControl.Value);
					Assert.Equal(5, commands.CenterY.ValueInputControl.Value);

					commands.Distance.ValueInputControl.Value = 10;
					commands.Aberration.ValueInputControl.Value = 1;
					commands.OKCommand.PerformClick();

					Assert.Equal(DialogResult.OK, form.DialogResult);
					HeightData heights = document.Data.ModelData.HeightData;
					for (int y = 0; y < 11; y++)
						for (int x = 0; x < 11; x++)
							Assert.InRange(heights.GetHeight(x, y), 999, 1001);
					Assert.Equal(new Point(5, 5), setting.Center);
					Assert.Equal(10.0, setting.Distance);
					Assert.Equal(1.0, setting.Aberration);
					controller.Uninitialize();
					Assert.True(document.IsNeedToSave);
				}
			});
		}

		[Fact]
		public void NoiseCutDialogCutsTheDocumentsSpikeOnOk()
		{
			D3ViewerData data = Data(5, 5, (x, y) => x == 2 && y == 2 ? 9000 : 1000);
			OnDocument(data, (document, edit) =>
			{
				using (var form = new NoiseCutForm(new D3ViewerControl()))
				{
					var controller = new NoiseCutRealDataController();
					Assert.True(controller.Initialize((Form)form, edit));
					// The upper plane at 2000 cuts the spike, interpolated from its neighbours.
					form.CommandSet.UpperParamControl.ValueCommand.Value = 2000;
					form.CommandSet.OKCommand.PerformClick();

					Assert.Equal(DialogResult.OK, form.DialogResult);
					Assert.Equal(1000, document.Data.ModelData.HeightData.GetHeight(2, 2));
					Assert.Equal(1000, document.Data.ModelData.HeightData.GetHeight(0, 0));
					controller.Uninitialize();
				}
			});
		}

		[Fact]
		public void LevelCorrectionDialogLevelsTheWholeAreaOnOk()
		{
			D3ViewerData data = Data(4, 4, (x, y) => 1000 + 10 * x + 20 * y);
			OnDocument(data, (document, edit) =>
			{
				using (var form = new LevelCorrectionForm())
				{
					var controller = new LevelCorrectionRealDataController();
					var setting = new LevelCorrectionSetting { BaseAreaMethod = LevelCorrectionBaseAreaMethod.WholeArea };
					controller.SetSetting(setting, new ApplicationSetting().MeasurementResultLabel);
					Assert.True(controller.Initialize((Form)form, edit));
					// As the main window shows a data-process dialog: the controller ends when the
					// dialog has closed.
					form.FormClosed += (sender, e) => controller.Uninitialize();
					form.Show();
					form.CommandSet.OKCommand.PerformClick();

					Assert.Equal(DialogResult.OK, form.DialogResult);
					for (int y = 0; y < 4; y++)
						for (int x = 0; x < 4; x++)
							Assert.InRange(document.Data.ModelData.HeightData.GetHeight(x, y), 1044, 1045);
				}
			});
		}

		[Theory]
		[InlineData(SmoothingDimensional.Two)]
		[InlineData(SmoothingDimensional.One)]
		public void SmoothingDialogSmoothsTheDocumentOnOk(SmoothingDimensional dimensional)
		{
			// A single spike on a wide image: One smooths along X only (the image is wider than
			// high), so the rows above and below stay untouched.
			D3ViewerData data = Data(9, 5, (x, y) => x == 4 && y == 2 ? 5000 : 1000);
			OnDocument(data, (document, edit) =>
			{
				using (var form = new SmoothingForm())
				{
					var controller = new SmoothingRealDataController();
					Assert.True(controller.Initialize((Form)form, edit));
					form.CommandSet.DimensionalCommand.SelectedValue = dimensional;
					form.CommandSet.OKCommand.PerformClick();

					Assert.Equal(DialogResult.OK, form.DialogResult);
					HeightData heights = document.Data.ModelData.HeightData;
					Assert.InRange(heights.GetHeight(4, 2), 1001, 4999);
					Assert.True(heights.GetHeight(3, 2) > 1000);
					Assert.Equal(dimensional == SmoothingDimensional.One, heights.GetHeight(4, 1) == 1000);
					controller.Uninitialize();
				}
			});
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void XYOriginDialogGivesThePickedOriginOnlyOnOk(bool ok)
		{
			D3ViewerData data = Data(8, 6, (x, y) => 1000 + 10 * x);
			OnDocument(data, (document, edit) =>
			{
				Point before = document.XYCoordinate.OriginLocation;
				// The modal dialog is answered from the message loop once it is up.
				EventHandler answer = null;
				answer = (sender, e) =>
				{
					XYOriginForm form = Application.OpenForms.OfType<XYOriginForm>().FirstOrDefault();
					if (form == null || !form.Visible)
						return;
					Application.Idle -= answer;
					form.XCommand.Value = 3;
					form.YCommand.Value = 2;
					form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
				};
				Application.Idle += answer;
				try
				{
					// The label font comes from the settings store in the program.
					var label = new ApplicationSetting().MeasurementResultLabel;
					label.Font = SystemFonts.DefaultFont;
					ImageCoordinateData result = XYOriginController.Do(document, label);
					Assert.Equal(ok ? new Point(3, 2) : before, result.OriginLocation);
					// The document keeps its origin until the caller sets the result.
					Assert.Equal(before, document.XYCoordinate.OriginLocation);
				}
				finally
				{
					Application.Idle -= answer;
				}
			});
		}

		[Theory]
		[InlineData(true, 12345)]
		[InlineData(false, int.MinValue)]
		public void BaseHeightDialogGivesTheHeightOfItsSpinBoxOnlyOnOk(bool ok, int expected)
		{
			D3ViewerData data = Data(8, 6, (x, y) => 1000 + 10 * x);
			OnDocument(data, (document, edit) =>
			{
				EventHandler answer = null;
				answer = (sender, e) =>
				{
					BaseHeightForm form = Application.OpenForms.OfType<BaseHeightForm>().FirstOrDefault();
					if (form == null || !form.Visible)
						return;
					Application.Idle -= answer;
					form.BaseHeightSpinCommand.Value = 12345;
					form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
				};
				Application.Idle += answer;
				try
				{
					var controller = new BaseHeightController(document);
					Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, controller.Do(2));
					// The spin box moves the track, and the height is read back from the track.
					Assert.Equal(expected, controller.ResultHeight);
				}
				finally
				{
					Application.Idle -= answer;
				}
			});
		}

		[Fact]
		public void OptoCombFilterDialogFiltersTheBinDocumentAndUndoesTheStep()
		{
			// BIN data 5 x 3 with a spike in the middle; all intensities valid.
			var size = new Size(5, 3);
			var heights = new float[15];
			for (int i = 0; i < 15; i++)
				heights[i] = i == 7 ? 20 : 10;
			var light = new float[15];
			for (int i = 0; i < 15; i++)
				light[i] = 50;
			MemoryBlock Raw(float[] values)
			{
				MemoryBlock block = DibMemoryManager.Allocate((ulong)(values.Length * sizeof(float)));
				System.Runtime.InteropServices.Marshal.Copy(values, 0, block.Address, values.Length);
				return block;
			}
			var data = new D3ViewerData(size);
			data.ModelData.HeightData = new BinFormatHeightData(Raw(heights), size, size);
			data.ModelData.DibBrightness = new BinFormatBrightnessData(Raw(light), size, size);
			data.FormatDependentData = new BinFormatDependentData { XCalibration = 1, YCalibration = 1 };
			OnDocument(data, (document, edit) =>
			{
				using (var owner = new Form())
				using (var form = new M3DUI.Edit.OptoComb.OptoCombFilterForm())
				{
					owner.Show();
					form.Show(owner);
					var controller = new MiraTo.M3DApp.Edit.OptoCombFilter.OptoCombFilterController();
					controller.SetSetting(new MiraTo.M3DApp.Edit.OptoCombFilter.OptoCombFilterSettings { GaussianSigmaX = 1 });
					form.FormClosed += (sender, e) => controller.Uninitialize();
					Assert.True(controller.Initialize(form, edit));
					// The 16-bit heights follow the data range, so the raw heights are compared.
					float RawAt(int index)
					{
						var bin = (BinFormatHeightData)document.Data.ModelData.HeightData;
						bool restore = bin.RawData == IntPtr.Zero;
						if (restore)
							bin.RestoreRawData();
						var value = new float[1];
						System.Runtime.InteropServices.Marshal.Copy(bin.RawData + index * sizeof(float), value, 0, 1);
						if (restore)
							bin.ReleaseRawData();
						return value[0];
					}
					Assert.Equal(20f, RawAt(7), 2);

					form.Commands.GausianCommand.ExecuteCommand.PerformClick();
					Application.DoEvents();
					Assert.InRange(RawAt(7), 10.5f, 19.5f);
					Assert.InRange(RawAt(6), 10.5f, 19.5f);
					Assert.True(form.Commands.UndoCommand.Enabled);

					form.Commands.UndoCommand.PerformClick();
					Application.DoEvents();
					Assert.Equal(20f, RawAt(7), 2);
					Assert.Equal(10f, RawAt(6), 2);
					form.Commands.CancelCommand.PerformClick();
				}
			});
		}
	}
}
