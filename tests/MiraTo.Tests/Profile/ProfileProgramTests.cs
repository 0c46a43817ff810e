using MiraTo.M3DApp;
using MiraTo.M3DApp.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileProgramTests
	{
		// A file opened on the started program (its views get their windows after the controllers
		// are built) goes into the profile mode, whose 3D slicer and 2D line stand on the data.
		[Fact]
		public void OpenedFileGoesIntoTheProfileMode()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				program.Open("slope", 16, 8, (x, y) => 0.5f * x);
				program.Commands.MeasureCommands.ProfileCommand.PerformClick();
				System.Windows.Forms.Application.DoEvents();

				Assert.Equal(D3MeasurementMode.Profile, program.Documents.CurrentMode);
				Assert.IsType<ProfileController>(program.Documents.CurrentControllers.CurrentController);
				Assert.Empty(program.Messages);
			}
		}
	}
}
