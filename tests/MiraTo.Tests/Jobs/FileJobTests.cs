using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DUI.D3View;
using Xunit;

namespace MiraTo.Tests
{
	public class FileJobTests
	{
		// HRX, CSV and BIN height files each open through the program's open path as one
		// document of the written size.
		[Theory]
		[InlineData("ramp.hrx", 16, 12)]
		[InlineData("ramp.csv", 16, 12)]
		[InlineData("ramp.bin", 9, 7)]
		public void OpenGivesOneDocumentOfTheFileSize(string name, int width, int height)
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				D3MeasurementDocument document;
				if (name.EndsWith(".bin"))
				{
					document = program.Open("ramp", width, height, (x, y) => x + 2 * y);
				}
				else
				{
					// The CSV open asks its conditions first: they are taken as offered.
					ProgramFixture.WhenShown<MiraTo.M3DUI.FileIO.CsvFileConditionSettingsForm>(dialog => ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick());
					Assert.True(program.Open(program.WriteHeightFile(name)), string.Join("\n", program.Messages));
					document = program.Documents.CurrentDocument;
				}

				Assert.Equal(1, program.Documents.DocumentCount);
				Assert.Equal(width, document.Data.ModelData.ImageWidth);
				Assert.Equal(height, document.Data.ModelData.ImageHeight);
				Assert.Empty(program.Messages);
			}
		}

		// The opened surface is in the frame its 3D view renders: in pseudo colour (the 3D view
		// palette's choice), where the data lies, the colour of its height (the low half and the step differ).
		[Fact]
		public void OpenedSurfaceIsInThe3DFrame()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				D3MeasurementDocument document = program.Open("step", 120, 80, (x, y) => x < 60 ? 0f : 20f);
				program.Commands.D3ViewCommands.ModeCommand.PerformChangeSelectedValue(D3DispModeIndex.Surface);
				D3ViewerControl view = program.Documents.CurrentForm.D3ViewerControl;
				using (Bitmap frame = new Bitmap(view.Width, view.Height))
				{
					view.DrawImage(frame, Point.Empty, view.ClientRectangle);
					foreach (int x in new[] { 30, 90 })
					{
						int height = document.Data.ModelData.HeightData.GetHeight(x, 40);
						Point shown = view.Renderer.GetD2Position(view.Renderer.ModelToD3(new Point3(x, 40, height)));
						Assert.Equal(document.Data.GetColor(height), frame.GetPixel(shown.X, shown.Y));
					}
				}
			}
		}

		// A BIN set opened before whose height file has since been cut short fails to open: the
		// message loop's handler shows the exception's message, and the file leaves the recent files.
		[Fact]
		public void FailedOpenIsShownAndLeavesTheRecentFiles()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				string bin = program.Open("ramp", 9, 7, (x, y) => x).Data.FileName;
				program.CloseAll();
				string height = Path.Combine(Path.GetDirectoryName(bin), "ramp_height.dat");
				File.WriteAllBytes(height, File.ReadAllBytes(height).Take(20).ToArray());

				Exception error = Record.Exception(() => program.Open(bin));
				// What the message loop does with an exception of a menu click.
				Application.OnThreadException(error);

				Assert.Equal(0, program.Documents.DocumentCount);
				Assert.DoesNotContain(bin, program.AppSetting.RecentFiles.Files);
				Assert.Contains(error.Message, program.Messages);
			}
		}

		// Save As writes the document as TDV (the program's own format) also under a name typed
		// without extension, and the file reopens as a document of the same size and heights.
		[Fact]
		public void SaveAsWritesATdvThatReopens()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				D3MeasurementDocument document = program.Open("ramp", 9, 7, (x, y) => x + 2 * y);
				string saved = Path.Combine(program.Folder, "saved.tdv");
				// The name typed in Mono's save dialog (its file name box shows the document's name).
				ProgramFixture.OnNextDialog(dialog =>
				{
					Control[] all = dialog.Controls.Cast<Control>().ToArray();
					all.OfType<ComboBox>().First(box => box.Text == "ramp").Text = Path.ChangeExtension(saved, null);
					all.OfType<Button>().First(button => button.Text == "Save").PerformClick();
				});
				program.Commands.FileCommands.SaveAsCommand.PerformClick();
				Assert.Empty(program.Messages);

				int corner = document.Data.ModelData.HeightData.GetHeight(8, 6);
				Assert.True(File.Exists(saved));
				program.CloseAll();
				Assert.True(program.Open(saved), string.Join("\n", program.Messages));
				D3ViewerModelData reopened = program.Documents.CurrentDocument.Data.ModelData;
				Assert.Equal(9, reopened.ImageWidth);
				Assert.Equal(7, reopened.ImageHeight);
				Assert.Equal(corner, reopened.HeightData.GetHeight(8, 6));
			}
		}
	}
}
