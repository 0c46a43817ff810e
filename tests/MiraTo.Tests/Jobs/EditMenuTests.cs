using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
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
		private readonly EditProgram program;
		private readonly D3MeasurementDocument document;

		public EditMenuTests()
		{
			this.program = new EditProgram();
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

		private int Height(int x, int y)
		{
			return this.document.Data.ModelData.HeightData.GetHeight(x, y);
		}

		[Fact]
		public void InvertHeightFoldsTheHeightsAndUndoBringsThemBack()
		{
			int left = this.Height(0, 3), right = this.Height(15, 3);
			Assert.True(left < right);
			this.Edit.InvertHeightCommand.PerformClick();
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
			EditProgram.WhenShown<BaseHeightForm>(form =>
			{
				form.BaseHeightSpinCommand.Value = 30000;
				form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
			});
			this.Edit.BaseHeightCommand.PerformClick();

			Assert.Equal(ok ? 0 : before + this.document.GCalibration.Slope * 30000, this.document.GCalibration.GetCalibValue(30000), 6);
			Assert.Equal(ok, this.document.CheckEdited(new EditingTypeBaseHeightSetting()));
		}

		[Fact]
		public void LevelCorrectionDialogOpensWithTheSettingsAndLevelsTheSlopeOnOk()
		{
			Assert.True(this.Height(15, 3) - this.Height(0, 3) > 100);
			this.Edit.LevelCorrectCommand.PerformClick();
			LevelCorrectionForm form = Application.OpenForms.OfType<LevelCorrectionForm>().Single();
			// The first start picks three points (none yet); the whole area needs none.
			form.CommandSet.BaseAreaCommand.SelectedValue = LevelCorrectionBaseAreaMethod.WholeArea;
			form.CommandSet.OKCommand.PerformClick();

			Assert.InRange(this.Height(15, 3) - this.Height(0, 3), -2, 2);
			Assert.False(form.Visible);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void OptoCombFilterDialogFiltersAndItsUndoRestores()
		{
			int before = this.Height(8, 3);
			this.Edit.OptoCombFilterCommand.PerformClick();
			OptoCombFilterForm form = Application.OpenForms.OfType<OptoCombFilterForm>().Single();
			form.Commands.GausianCommand.ExecuteCommand.PerformClick();
			Assert.True(form.Commands.UndoCommand.Enabled);
			form.Commands.UndoCommand.PerformClick();
			Assert.Equal(before, this.Height(8, 3));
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
	}
}
