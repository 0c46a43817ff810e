using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D3View;
using Xunit;

namespace MiraTo.Tests
{
	public class ViewWindowHelpTests : IClassFixture<ProgramFixture>
	{
		private readonly ProgramFixture program;

		public ViewWindowHelpTests(ProgramFixture fixture)
		{
			program = fixture;
			if (program.Documents.DocumentCount == 0)
			{
				Assert.True(program.Open(program.WriteHeightFile("view.tdv")), string.Join("\n", program.Messages));
			}
			program.Messages.Clear();
		}

		// View > 3D, 2D and 3D+2D switch the document window's mode.
		[Theory]
		[InlineData(D3DocumentFormMode.ShowD2)]
		[InlineData(D3DocumentFormMode.ShowD3D2)]
		[InlineData(D3DocumentFormMode.ShowD3)]
		public void ViewModeSwitchesTheDocumentWindow(D3DocumentFormMode mode)
		{
			program.Commands.CommonViewCommands.DocumentFormModeCommand.PerformChangeSelectedValue(mode);
			Application.DoEvents();

			Assert.Equal(mode, program.Documents.CurrentForm.Mode);
			Assert.Empty(program.Messages);
		}

		// The palettes share one place in the main window, so one shows at a time: in the browse mode
		// of a 3D+2D window the 3D view's, and the 2D view's once the 2D view is clicked.
		[Fact]
		public void ThePaletteOfTheSelectedViewShowsAlone()
		{
			program.Commands.CommonViewCommands.DocumentFormModeCommand.PerformChangeSelectedValue(D3DocumentFormMode.ShowD3D2);
			Application.DoEvents();
			MainForm main = (MainForm)program.MainForm;
			Assert.True(((Control)main.D3ViewControl).Visible);
			Assert.False(main.D2ViewControl.Visible);

			ProgramFixture.Call(ProgramFixture.Get(program.Documents.CurrentForm, "docForm"), "UcD2Viewer_MouseDown", null, null);
			Assert.Equal(new Control[] { main.D2ViewControl },
				((Control)main.D2ViewControl).Parent.Controls.Cast<Control>().Where(c => c.Visible && !(c is ScrollBar)));
		}

		// The wire frame chosen on the 3D view palette draws the 3D view as one; the 2D view, linked
		// to it and drawing no wire frame, shows the surface.
		[Fact]
		public void WireframeReachesThe3DViewAndThe2DShowsTheSurface()
		{
			program.Commands.D3ViewCommands.ModeCommand.PerformChangeSelectedValue(D3DispModeIndex.Wireframe);
			D3ViewerApplicationData view = program.Documents.CurrentDocument.Data.ApplicationData;
			Assert.Equal(DisplayMethods.WireFrame, view.D3DispMode);
			Assert.Equal(DisplayMethods.Surface, view.D2DispMode);
			program.Commands.D3ViewCommands.ModeCommand.PerformChangeSelectedValue(D3DispModeIndex.Surface);
		}

		// An angle typed in the 3D view's angle box turns the 3D view.
		[Fact]
		public void AngleReachesThe3DView()
		{
			program.Commands.D3ViewCommands.AngleCommands.AngleXCommand.Value = -45;
			Application.DoEvents();

			Assert.Equal(-Math.PI / 4, program.Documents.CurrentForm.D3ViewerControl.ModelView.AngleX, 6);
		}

		// An angle and zoom registered under a name (3D view > Register; the first slot holds a
		// preset, so the overwrite is confirmed) and chosen again later turns the 3D view back to it.
		[Fact]
		public void AngleZoomPresetReachesThe3DView()
		{
			var angles = program.Commands.D3ViewCommands.AngleCommands;
			angles.AngleXCommand.Value = -30;
			ProgramFixture.WhenShown<AngleRegistrationForm>(form =>
			{
				((TextBox)ProgramFixture.Get(form, "txtNewName")).Text = "Preset";
				form.RegisterCommand.PerformClick();
				form.DialogResult = DialogResult.OK;
			});
			angles.RegistrationCommand.PerformClick();
			angles.AngleXCommand.Value = -60;

			var presets = angles.AngleZoomSelectCommand;
			presets.PerformChangeIndex(Enumerable.Range(0, presets.ItemCount).Single(i => presets.GetItem(i).ToString() == "Preset"));
			Application.DoEvents();

			Assert.Equal(-Math.PI / 6, program.Documents.CurrentForm.D3ViewerControl.ModelView.AngleX, 6);
			Assert.Single(program.Messages);
		}

		// A new Z ratio reaches the document shown in the 3D view.
		[Fact]
		public void ZRatioReachesThe3DView()
		{
			var ratioZ = program.Commands.D3ViewCommands.RatioZCommands.RatioZCommand;
			double value = program.Documents.CurrentDocument.Data.ApplicationData.D3RatioZ * 2;
			ratioZ.Value = value;
			Application.DoEvents();

			Assert.Equal(ratioZ.Value, program.Documents.CurrentForm.D3ViewerControl.D3ViewerData.ApplicationData.D3RatioZ, 6);
			Assert.NotEqual(value / 2, ratioZ.Value);
		}

		// Window > Line up all / Line up sub windows / Cascade / Tile run with a document open.
		[Theory]
		[InlineData("LineUpAllCommand")]
		[InlineData("LineUpSubCommand")]
		[InlineData("CascadeCommand")]
		[InlineData("TileCommand")]
		public void WindowLayoutCommandsRun(string name)
		{
			CommandComponent command = (CommandComponent)ProgramFixture.Get(program.Commands.WindowCommands, name);
			Assert.True(command.Enabled);

			command.PerformClick();
			Application.DoEvents();

			Assert.Empty(program.Messages);
			Assert.Equal(1, program.Documents.DocumentCount);
		}

		// Window > Line up all windows puts the chart and the result list below the document at
		// their heights of the settings (a first start's too).
		[Fact]
		public void LineUpAllKeepsTheSubWindowsTheirHeight()
		{
			object windows = ProgramFixture.Get(program.Controller, "windowController");
			program.Commands.WindowCommands.ProfileChartCommand.Checked = true;
			program.Commands.WindowCommands.ResultListCommand.Checked = true;
			Application.DoEvents();
			program.Commands.WindowCommands.LineUpAllCommand.PerformClick();
			Application.DoEvents();

			Assert.Equal(300, ((Form)ProgramFixture.Get(windows, "chartControlPalette")).Height);
			Assert.Equal(300, ((Form)ProgramFixture.Get(windows, "resultListForm")).Height);
		}

		// Window > Result list and Profile chart show and hide their windows.
		[Theory]
		[InlineData("ResultListCommand", "ResultListVisible")]
		[InlineData("ProfileChartCommand", "ProfileChartVisible")]
		public void WindowToggleShowsItsWindow(string name, string visible)
		{
			CheckedCommandComponent command = (CheckedCommandComponent)ProgramFixture.Get(program.Commands.WindowCommands, name);
			object windows = ProgramFixture.Get(program.Controller, "windowController");
			foreach (bool check in new[] { !command.Checked, command.Checked })
			{
				command.Checked = check;
				Application.DoEvents();
				Assert.Equal(check, (bool)ProgramFixture.Get(windows, visible));
			}
		}

		// Help > About shows the application's name; File > Information shows the document's data.
		[Fact]
		public void AboutShowsTheApplicationName()
		{
			string shown = null;
			ProgramFixture.WhenShown<AboutForm>(form => { shown = form.ApplicationName; form.Close(); });

			program.Commands.HelpCommands.AboutCommand.PerformClick();

			Assert.Equal(MiraTo.M3DApp.M3DProperties.AppProperties.M3DConfig.ApplicationVersionInfo.ApplicationName, shown);
		}

		[Fact]
		public void InformationShowsTheDocumentData()
		{
			string[] rows = null;
			ProgramFixture.WhenShown<InformationForm>(form =>
			{
				rows = form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
				form.Close();
			});

			program.Commands.FileCommands.InformationCommand.PerformClick();

			Assert.NotNull(rows);
			Assert.Equal(program.Documents.CurrentDocument.Data.FileName, rows[0]);
			Assert.Contains("16 x 12", rows);
		}
	}
}
