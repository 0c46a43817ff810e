/*
 * Checks that command-line arguments give a language, a log flag and the files to open. It also
 * checks that the recent-file list stays bounded, holds each file once with the newest first, and
 * saves to and reloads from a settings object.
 */
using System.IO;
using System.Linq;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using Xunit;

namespace MiraTo.Tests
{
	public class CommandLineAndRecentFilesTests
	{
		[Fact]
		public void CommandLineGivesLanguageLogAndFiles()
		{
			// The temporary file gives the argument that is not a switch a real path to open, and
			// the finally block deletes it again.
			var file = Path.GetTempFileName();
			try
			{
				// Switch names match whatever their case ("/LOG", "/Language"). The expected
				// Korean shows that the earlier of two language switches is the one kept.
				var args = new CommandLineArgs(new[] { "/LOG", file, "/Language:ko-KR", "/language:en-US" });
				Assert.Equal(LanguageType.Korean, args.Language);
				Assert.True(args.OutputLog);
				Assert.Equal(new[] { file }, args.OpenFileNames);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Theory]
		[InlineData("/language:5", LanguageType.German)]
		[InlineData("/language:99", LanguageType.Unknown)]
		[InlineData("/language:KO-KR", LanguageType.Unknown)]
		public void LanguageIsACultureNameOrADefinedNumber(string arg, LanguageType expected)
		{
			// A number maps to a language only when it is defined (5 gives German, 99 gives
			// Unknown), and culture names match case-sensitively (KO-KR is Unknown). "/logs" does
			// not count as "/LOG", so OutputLog stays false.
			var args = new CommandLineArgs(new[] { arg, "/logs" });
			Assert.Equal(expected, args.Language);
			Assert.False(args.OutputLog);
		}

		[Fact]
		public void RecentFilesKeepTheNewestEightOnceAndRoundTrip()
		{
			// Nine adds push the oldest, f0, out of the eight places.
			var recent = new RecentFiles();
			for (int i = 0; i < 9; i++)
			{
				recent.Add("f" + i + ".tdr");
			}
			// f3 comes back as a full path and moves to the front instead of taking a second
			// place, so names are compared as full paths.
			recent.Add(Path.GetFullPath("f3.tdr"));
			Assert.Equal(8, recent.Files.Length);
			Assert.Equal(Path.GetFullPath("f3.tdr"), recent.Files[0]);
			Assert.Equal(Path.GetFullPath("f8.tdr"), recent.Files[1]);
			Assert.DoesNotContain(Path.GetFullPath("f0.tdr"), recent.Files);
			Assert.Single(recent.Files, f => f == Path.GetFullPath("f3.tdr"));

			var settings = new SettingsWrapper();
			recent.Save(settings);
			var back = new RecentFiles();
			back.Add("other.tdr");
			// Reload replaces the list's contents, so "other.tdr" is gone and the lists match
			// exactly.
			back.Reload(settings);
			Assert.Equal(recent.Files, back.Files);

			// An empty stored string reloads as an empty list.
			settings.RecentFiles = "";
			back.Reload(settings);
			Assert.Empty(back.Files);
		}
	}
}
