using System.IO;
using Xunit;

namespace MiraTo.Tests
{
	public class IniFileTests
	{
		[Fact]
		public void ValuesRoundTripAndUnreadableNumbersGiveTheDefault()
		{
			// GetTempFileName creates an empty file; the finally block deletes it.
			string path = Path.GetTempFileName();
			try {
				var ini = new IniFile();
				ini.FileName = path;
				ini.SetValue("Section", "Count", 42);
				ini.SetValue("Section", "Scale", 0.5);
				ini.SetValue("Section", "Name", "abc");

				Assert.Equal(42, ini.GetValue("Section", "Count", -1));
				Assert.Equal(0.5, ini.GetValue("Section", "Scale", -1.0));
				// Name holds text, so reading it as an int falls back to the default −1.
				Assert.Equal(-1, ini.GetValue("Section", "Name", -1));
				// A missing section gives the default too.
				Assert.Equal("none", ini.GetValue("Other", "Name", "none"));
			} finally {
				File.Delete(path);
			}
		}
	}
}
