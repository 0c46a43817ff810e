using System;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using Xunit;

namespace MiraTo.Tests
{
	public class FileMenuTests
	{
		// Each height file the viewer reads opens as a document window (as the open command does
		// for every chosen file), lands in the recent files, enables the File menu's document
		// commands, and its first 3D view takes the configured angles and zoom (ShowInit).
		[Theory]
		[InlineData("ramp.tdv")]
		public void OpenShowsTheFileInItsFirstView(string name)
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				string fileName = program.WriteHeightFile(name);

				Assert.True(program.Open(fileName), string.Join("\n", program.Messages));

				Assert.Equal(1, program.Documents.DocumentCount);
				Assert.Equal(16, program.Documents.CurrentDocument.Data.ModelData.ImageWidth);
				Assert.Contains(fileName, program.AppSetting.RecentFiles.Files);
				Assert.True(program.Commands.FileCommands.CloseCommand.Enabled);
				Assert.True(program.Commands.FileCommands.SaveAsCommand.Enabled);
				Assert.True(program.Commands.FileCommands.InformationCommand.Enabled);
				D3ViewConfig config = AppProperties.M3DConfig.D3ViewConfig;
				Assert.Equal(config.AngleX, (double)program.Commands.D3ViewCommands.AngleCommands.AngleXCommand.Value, 2);
				Assert.Equal(config.Zoom, (double)program.Commands.D3ViewCommands.AngleCommands.ZoomCommand.Value, 2);
				Assert.Empty(program.Messages);
			}
		}
	}
}
