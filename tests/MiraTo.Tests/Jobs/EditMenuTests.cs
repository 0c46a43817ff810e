/*
 * Runs Edit and Data process menu jobs against a started program. xUnit creates a new instance per
 * test, so each test gets its own ProgramFixture with the 16 x 8 slope open, and the fixture is
 * disposed afterwards. Dialogs are driven in one of two ways. Either WhenShown registers an action
 * before the click that shows the dialog, and that action sets values and a DialogResult. Or the
 * test finds the form in Application.OpenForms after the click and presses its commands. Most
 * tests end by checking that the program showed no messages.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Edit.OptoComb;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The Edit and Data process menus' jobs on the started program (demo start) with a BIN
	/// 16 x 8 slope: 0.5 µm per pixel to the right.
	/// </summary>
	public sealed class EditMenuTests : System.IDisposable
	{
		private readonly ProgramFixture program;
		/// <summary>
		/// The slope document opened by the constructor. Tests that open another document read
		/// heights through CurrentDocument, while this field stays on the slope.
		/// </summary>
		private readonly D3MeasurementDocument document;

		public EditMenuTests()
		{
			this.program = new ProgramFixture();
			// Heights rise 0.5 per pixel to the right, so x 15 is 7.5 above x 0 before scaling to
			// raw heights.
			this.document = this.program.Open("slope", 16, 8, (x, y) => 0.5f * x);
		}

		public void Dispose()
		{
			this.program.Dispose();
		}

		private EditCommandSet Edit
		{
			get { return this.program.Commands.EditCommands; }
		}

		/// <summary>The raw height of the current document.</summary>
		private int Height(int x, int y)
		{
			// Reads the raw integer height of whichever document is current, so it follows any
			// document opened later in a test.
			return this.program.Documents.CurrentDocument.Data.ModelData.HeightData.GetHeight(x, y);
		}

		/// <summary>The height of the current document as shown, in its Z unit.</summary>
		private double Z(int x, int y)
		{
			// Converts the raw height through the current document's calibration into shown Z.
			return this.program.Documents.CurrentDocument.GCalibration.GetCalibValue(this.Height(x, y));
		}

		[Fact]
		public void InvertHeightFoldsTheHeightsAndUndoBringsThemBack()
		{
			int left = this.Height(0, 3), right = this.Height(15, 3);
			Assert.True(left < right);
			this.Edit.InvertHeightCommand.PerformClick();
			// Inversion maps a raw height h to Max + Min - h, which mirrors it within the raw
			// range and swaps left and right.
			Assert.Equal(HeightData.MaxValue + HeightData.MinValue - left, this.Height(0, 3));
			Assert.Equal(HeightData.MaxValue + HeightData.MinValue - right, this.Height(15, 3));
			Assert.True(this.Edit.UndoCommand.Enabled);

			this.Edit.UndoCommand.PerformClick();
			Assert.Equal(left, this.Height(0, 3));
			Assert.Equal(right, this.Height(15, 3));
			Assert.Empty(this.program.Messages);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void BaseHeightPickedOnOkBecomesTheZeroOfTheCalibration(bool ok)
		{
			double before = this.document.GCalibration.Intercept;
			// The action runs when the dialog shows. It sets the spin value and the result that
			// closes the dialog.
			ProgramFixture.WhenShown<BaseHeightForm>(form =>
			{
				form.BaseHeightSpinCommand.Value = 30000;
				form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
			});
			this.Edit.BaseHeightCommand.PerformClick();

			// On OK, raw 30000 becomes the zero of the calibration. On cancel, the calibration is
			// untouched, so 30000 maps to intercept + slope * 30000.
			Assert.Equal(ok ? 0 : before + this.document.GCalibration.Slope * 30000, this.document.GCalibration.GetCalibValue(30000), 6);
			Assert.Equal(ok, this.document.CheckEdited(new EditingTypeBaseHeightSetting()));
		}

		[Fact]
		public void LevelCorrectionDialogOpensWithTheSettingsAndLevelsTheSlopeOnOk()
		{
			Assert.True(this.Height(15, 3) - this.Height(0, 3) > 100);
			this.Edit.LevelCorrectCommand.PerformClick();
			// The level correction dialog stays open after the click, so it is found among the
			// open forms. Single also checks that only one instance was opened.
			LevelCorrectionForm form = Application.OpenForms.OfType<LevelCorrectionForm>().Single();
			// The first start picks three points (none yet); the whole area needs none.
			form.CommandSet.BaseAreaCommand.SelectedValue = LevelCorrectionBaseAreaMethod.WholeArea;
			form.CommandSet.OKCommand.PerformClick();

			// Before levelling, the ends of row 3 differ by more than 100 raw units. Afterwards
			// they must lie within 2 of each other.
			Assert.InRange(this.Height(15, 3) - this.Height(0, 3), -2, 2);
			Assert.False(form.Visible);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void OptoCombGaussianLeavesASpikeItsShareInTheSameUnitAndUndoRestores()
		{
			// Opening a new document makes it current, so Z and Height now read the spike and not
			// the slope.
			this.program.Open("spike", 16, 16, (x, y) => x == 8 && y == 8 ? 1f : 0f);
			double before = this.Z(8, 8);
			var unit = this.program.Documents.CurrentDocument.GCalibration.Unit;
			this.Edit.OptoCombFilterCommand.PerformClick();
			OptoCombFilterForm form = Application.OpenForms.OfType<OptoCombFilterForm>().Single();
			form.Commands.GausianCommand.FilterSizeXValueCommand.Value = 1;
			form.Commands.GausianCommand.ExecuteCommand.PerformClick();
			// Sigma 1 keeps 1 / 2.50596^2 of a lone spike.
			Assert.Equal(0.159, this.Z(8, 8) / before, 3);
			// The filter must not change the calibration's unit.
			Assert.Equal(unit, this.program.Documents.CurrentDocument.GCalibration.Unit);
			Assert.True(form.Commands.UndoCommand.Enabled);
			form.Commands.UndoCommand.PerformClick();
			Assert.Equal(before, this.Z(8, 8), 6);
			// Cancel closes the dialog after the undo, so it does not stay open into the next
			// assertion.
			form.Commands.CancelCommand.PerformClick();
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void CurvedSurfaceDialogStartsIn3DAndFollowsTheViewMode()
		{
			DocumentManager documents = this.program.Documents;
			documents.SetDocumentFormMode(D3DocumentFormMode.ShowD2);
			this.Edit.OptoCombCurvedSurfaceCorrectionCommand.PerformClick();
			OptoCombCurvedSurfaceCorrectionForm form = Application.OpenForms.OfType<OptoCombCurvedSurfaceCorrectionForm>().Single();
			Assert.Equal(D3DocumentFormMode.ShowD3, documents.CurrentForm.Mode);

			// Regions are drawn in 2D only.
			this.program.Commands.D3ViewCommands.D2ViewCommand.PerformClick();
			Assert.True(form.RoiCommand.Enabled);
			this.program.Commands.D2ViewCommands.D3ViewCommand.PerformClick();
			Assert.False(form.RoiCommand.Enabled);

			form.CancelCommand.PerformClick();
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void CurvedSurfaceOfOrderOneOnOkLeavesATiltFlatButForItsSpike()
		{
			// A tilt of 0.01 per pixel in x and 0.02 in y over a base of 0.5, plus a spike of 1 at
			// (8, 8).
			this.program.Open("tilt", 16, 16, (x, y) => 0.01f * x + 0.02f * y + 0.5f + (x == 8 && y == 8 ? 1f : 0f));
			// The tilt is linear along x, so the mean of (7, 8) and (9, 8) equals the tilt at (8,
			// 8), and the difference leaves only the spike.
			double spike = this.Z(8, 8) - (this.Z(7, 8) + this.Z(9, 8)) / 2;
			this.Edit.OptoCombCurvedSurfaceCorrectionCommand.PerformClick();
			OptoCombCurvedSurfaceCorrectionForm form = Application.OpenForms.OfType<OptoCombCurvedSurfaceCorrectionForm>().Single();
			// No region drawn: the dialog's order (1) over the whole image; a second run finds no
			// more surface.
			form.ExecuteCommand.PerformClick();
			form.ExecuteCommand.PerformClick();
			form.OKCommand.PerformClick();

			// All 256 pixels except index 8 * 16 + 8 = 136, which is (8, 8). For each index i, x
			// is i % 16 and y is i / 16.
			double[] ground = Enumerable.Range(0, 256).Where(i => i != 8 * 16 + 8).Select(i => this.Z(i % 16, i / 16)).ToArray();
			// After correction, the ground may vary by at most 1% of the spike, and the spike must
			// stand within 1% of its original height above the ground's mean.
			Assert.InRange(ground.Max() - ground.Min(), 0, spike / 100);
			Assert.InRange(this.Z(8, 8) - ground.Average(), spike * 0.99, spike * 1.01);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void SmoothingAndNoiseCutTakeASpikeDownOnOkEachInItsOwnDialogSize()
		{
			// A lone spike of 5 at the centre of a 9 x 5 image on a ground of 1.
			this.program.Open("spike", 9, 5, (x, y) => x == 4 && y == 2 ? 5f : 1f);
			int spike = this.Height(4, 2), ground = this.Height(0, 0);
			this.Edit.SmoothingCommand.PerformClick();
			SmoothingForm smoothing = Application.OpenForms.OfType<SmoothingForm>().Single();
			Size smoothingSize = smoothing.Size;
			smoothing.CommandSet.OKCommand.PerformClick();
			int smoothed = this.Height(4, 2);
			// Smoothing lowers the spike without flattening it, and it spreads height into the
			// neighbour (3, 2).
			Assert.InRange(smoothed, ground + 1, spike - 1);
			Assert.True(this.Height(3, 2) > ground);

			// The upper plane halfway up cuts what is left of the spike.
			this.Edit.NoiseCutCommand.PerformClick();
			NoiseCutForm noiseCut = Application.OpenForms.OfType<NoiseCutForm>().Single();
			// Each dialog keeps its own place and size: the noise cut does not open at the smoothing's size.
			Assert.NotEqual(smoothingSize, noiseCut.Size);
			// The upper plane sits halfway between the ground and the smoothed spike, using
			// integer division. For example, a ground of 100 and a smoothed spike of 300 give 200.
			noiseCut.CommandSet.UpperParamControl.ValueCommand.Value = (ground + smoothed) / 2;
			noiseCut.CommandSet.OKCommand.PerformClick();
			Assert.True(this.Height(4, 2) <= (ground + smoothed) / 2);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void HeightDistortionPreviewChangesTheHeightsAndCancelRestoresThem()
		{
			// Keeps row 4 so the preview and the cancel can be compared against it.
			int[] before = Enumerable.Range(0, 16).Select(x => this.Height(x, 4)).ToArray();
			this.Edit.HeightDistortionCorrectCommand.PerformClick();
			var form = Application.OpenForms.OfType<HeightDistortionCorrectionForm>().Single();
			// 1 µm sag 10 µm from the centre (the BIN heights are in mm).
			form.CommandSet.Distance.ValueInputControl.Value = 10;
			form.CommandSet.Aberration.ValueInputControl.Value = 0.001m;
			form.CommandSet.PreviewCommand.PerformClick();
			// The preview writes into the document's heights rather than into a separate copy.
			Assert.NotEqual(before, Enumerable.Range(0, 16).Select(x => this.Height(x, 4)).ToArray());

			form.CommandSet.CancelCommand.PerformClick();
			// Cancel must put back exactly the heights kept before the dialog opened.
			Assert.Equal(before, Enumerable.Range(0, 16).Select(x => this.Height(x, 4)).ToArray());
			Assert.Empty(this.program.Messages);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void XYOriginPickedOnOkMovesTheOrigin(bool ok)
		{
			Point before = this.document.XYCoordinate.OriginLocation;
			ProgramFixture.WhenShown<XYOriginForm>(form =>
			{
				form.XCommand.Value = 3;
				form.YCommand.Value = 2;
				form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
			});
			this.Edit.XYOriginCommand.PerformClick();

			// OK moves the origin to the pixel typed, (3, 2). Cancel leaves the origin where it
			// was.
			Assert.Equal(ok ? new Point(3, 2) : before, this.document.XYCoordinate.OriginLocation);
			Assert.Equal(ok, this.document.CheckEdited(new EditingTypeXYOrigiSetting()));
		}

		[Fact]
		public void ZCorrectionOpensAtOneAndScalesTheZCalibrationOnOk()
		{
			double slope = this.document.GCalibration.Slope;
			double opened = 0;
			ProgramFixture.WhenShown<ZCorrectionForm>(form =>
			{
				opened = form.Coefficient;
				form.Coefficient = 1.02;
				form.DialogResult = DialogResult.OK;
			});
			this.Edit.ZCorrectionCommand.PerformClick();

			// The coefficient captured when the dialog showed must start at 1.
			Assert.Equal(1, opened);
			// OK multiplies the Z slope by the coefficient. For example, a slope s becomes 1.02 *
			// s.
			Assert.Equal(slope * 1.02, this.document.GCalibration.Slope, 9);
			Assert.True(this.document.CheckEdited(new EditingTypeZCalibrationSetting()));
		}

		[Fact]
		public void NumberSettingOkKeepsTheDecimalDigitsForTheDocuments()
		{
			ProgramFixture.WhenShown<NumberSettingForm>(form =>
			{
				form.DecimalDigitsCommand.Value = 4;
				form.DialogResult = DialogResult.OK;
			});
			this.Edit.NumberSettingCommand.PerformClick();

			Assert.Equal(4, this.document.Data.ApplicationData.DecimalDigits);
			// A fresh settings object, reloaded, reads what was stored, so OK also persisted the
			// digits beyond this document.
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				Assert.Equal(4, settings.DecimalDigits);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void CsvSavingAndTransferSettingsKeepTheDialogsValuesOnlyOnOk(bool ok)
		{
			DialogResult result = ok ? DialogResult.OK : DialogResult.Cancel;
			// Stays true only if both dialogs open with the harness's values: AutoSave on and an
			// empty transfer path.
			bool shown = true;
			ProgramFixture.WhenShown<CSVSavingSettingForm>(form =>
			{
				// The harness's settings save the results' CSV automatically.
				shown &= form.AutoSave;
				form.AutoSave = false;
				form.DialogResult = result;
			});
			this.Edit.CSVSavingSettingCommand.PerformClick();
			ProgramFixture.WhenShown<TransferApplicationSettingForm>(form =>
			{
				shown &= form.D2MeasurementApplicationPath == "";
				form.D2MeasurementApplicationPath = "measure2d.exe";
				form.DialogResult = result;
			});
			this.Edit.TransAppSettingCommand.PerformClick();

			Assert.True(shown);
			// Reopening the CSV dialog shows what was kept. After OK, AutoSave was stored as
			// false. After cancel, it is still true, so the value equals !ok.
			ProgramFixture.WhenShown<CSVSavingSettingForm>(form =>
			{
				shown = form.AutoSave;
				form.DialogResult = DialogResult.Cancel;
			});
			this.Edit.CSVSavingSettingCommand.PerformClick();
			Assert.Equal(!ok, shown);
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				// The transfer path typed in the dialog is stored only when the dialog closed with
				// OK.
				Assert.Equal(ok ? "measure2d.exe" : "", settings.D2MeasurementApplication);
			}
		}

		[Fact]
		public void CopyDocumentPutsTheWindowsImageOnTheClipboard()
		{
			// Clearing first ensures that any image found afterwards was put there by the copy
			// command.
			Clipboard.Clear();
			this.Edit.CopyDocumentCommand.PerformClick();
			Assert.True(Clipboard.ContainsImage());
		}
	}
}
