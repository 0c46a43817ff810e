/*
 * Checks that the trace log stamps a message's first line with date and time, and indents each
 * following line by twenty spaces instead.
 */
using System.IO;
using Logging;
using Xunit;

namespace MiraTo.Tests
{
	public class LoggingTests
	{
		[Fact]
		public void TraceLogWritesStampedLinesAndAlignsContinuations()
		{
			string path = Path.GetTempFileName();
			TraceLog.InitializeFile(path);
			TraceLog.WriteLine("first\r\nsecond");
			TraceLog.InitializeFile(null);

			string[] lines = File.ReadAllLines(path);
			File.Delete(path);
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d first$", lines[0]);
			Assert.Equal(new string(' ', 20) + "second", lines[1]);
		}
	}
}
