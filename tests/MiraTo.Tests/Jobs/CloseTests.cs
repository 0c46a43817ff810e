using System.Windows.Forms;
using Xunit;

namespace MiraTo.Tests
{
	public class CloseTests
	{
		// File > Close removes the document (its controllers are uninitialized while the window's
		// viewers still live), disables the document commands, and a second file opens after it.
		[Fact]
		public void CloseRemovesTheDocumentAndAnotherOpens()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				Assert.True(program.Open(program.WriteHeightFile("first.tdv")), string.Join("\n", program.Messages));

				program.Commands.FileCommands.CloseCommand.PerformClick();
				Application.DoEvents();

				Assert.Empty(program.Messages);
				Assert.Equal(0, program.Documents.DocumentCount);
				Assert.False(program.Commands.FileCommands.CloseCommand.Enabled);
				Assert.True(program.Open(program.WriteHeightFile("second.tdv")), string.Join("\n", program.Messages));
				Assert.Equal(1, program.Documents.DocumentCount);
			}
		}

		// Of two documents, File > Close closes the current one and makes the other current, so
		// File > Close closes that one too.
		[Fact]
		public void CloseMakesTheOtherDocumentCurrent()
		{
			using (ProgramFixture program = new ProgramFixture())
			{
				Assert.True(program.Open(program.WriteHeightFile("first.tdv")), string.Join("\n", program.Messages));
				Assert.True(program.Open(program.WriteHeightFile("second.tdv")), string.Join("\n", program.Messages));

				program.Commands.FileCommands.CloseCommand.PerformClick();
				Application.DoEvents();
				Assert.Equal("first.tdv", program.Documents.CurrentDocument.DisplayName);
				Assert.True(program.Commands.FileCommands.CloseCommand.Enabled);
				program.Commands.FileCommands.CloseCommand.PerformClick();
				Application.DoEvents();

				Assert.Empty(program.Messages);
				Assert.Equal(0, program.Documents.DocumentCount);
			}
		}
	}
}
