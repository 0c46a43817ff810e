using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Win32API;
using Xunit;

namespace MiraTo.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void IniValuesAreReadBackAsWritten()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
			try
			{
				var ini = new IniFilePersister(path);
				Assert.True(ini.WriteValue("S", "Name", "abc"));
				ini.WriteValue("S", "Count", 42);
				ini.WriteValue("S", "Flag", true);
				ini.WriteValue("S", "Pos", new Point(10, -20));
				ini.WriteValue("S", "Area", new Rectangle(1, 2, 3, 4));
				ini.WriteValue("S", "Lang", LanguageType.Korean);

				var back = new IniFilePersister(path);
				Assert.True(back.CanRead);
				Assert.Equal("abc", back.ReadValue("S", "Name", "x"));
				Assert.Equal(42, back.ReadValue("S", "Count", 0));
				Assert.True(back.ReadValue("S", "Flag", false));
				Assert.Equal(new Point(10, -20), back.ReadValue("S", "Pos", Point.Empty));
				Assert.Equal(new Rectangle(1, 2, 3, 4), back.ReadValue("S", "Area", Rectangle.Empty));
				Assert.Equal(LanguageType.Korean, back.ReadValue("S", "Lang", LanguageType.Unknown, typeof(LanguageType), false));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void UnreadableIniValuesGiveTheDefault()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
			try
			{
				var ini = new IniFilePersister(path);
				Assert.Equal(7, ini.ReadValue("S", "Count", 7));
				// A value is written as text so that reading it as another type fails to parse.
				ini.WriteValue("S", "Count", "abc");
				ini.WriteValue("S", "Flag", "1");
				ini.WriteValue("S", "Pos", "10,20,30");
				// Text that does not parse, or a point with three parts, gives the default.
				Assert.Equal(7, ini.ReadValue("S", "Count", 7));
				Assert.True(ini.ReadValue("S", "Flag", true));
				Assert.Equal(new Point(1, 1), ini.ReadValue("S", "Pos", new Point(1, 1)));
				Assert.Equal("d", ini.ReadValue("S", "None", "d"));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void XmlSettingsAreReadBackAsWritten()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "user.config");
			// The XML settings path is static, so it is reset to null in the finally block to keep
			// other tests clear of it.
			SettingsWrapperXml.Initialize(path);
			try
			{
				var settings = new SettingsWrapperXml();
				settings.RecentFiles = "a.tdr";
				settings.D3View_ColorGuideBounds = new Rectangle(10, 20, 300, 40);
				settings.MainFormWindowState = FormWindowState.Maximized;
				settings.ProfileResultLabelVisible = true;
				settings.D2Profile_LineColor = Color.FromArgb(255, 1, 2, 3);
				settings.Save();

				var back = new SettingsWrapperXml();
				back.Reload();
				Assert.Equal("a.tdr", back.RecentFiles);
				Assert.Equal(new Rectangle(10, 20, 300, 40), back.D3View_ColorGuideBounds);
				Assert.Equal(FormWindowState.Maximized, back.MainFormWindowState);
				Assert.True(back.ProfileResultLabelVisible);
				Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), back.D2Profile_LineColor.ToArgb());
			}
			finally
			{
				SettingsWrapperXml.Initialize(null);
				Directory.Delete(Path.GetDirectoryName(path), true);
			}
		}

		[Fact]
		public void UnsetOrMalformedSettingsGiveTheirFallback()
		{
			var settings = new SettingsWrapper();
			// An unset window state is null and the colour guide bounds fall back to (-1, -1, 0,
			// 0). Setting null clears a stored state.
			Assert.Null(settings.MainFormWindowState);
			Assert.Equal(new Rectangle(-1, -1, 0, 0), settings.D3View_ColorGuideBounds);
			settings.MainFormWindowState = FormWindowState.Minimized;
			settings.MainFormWindowState = null;
			Assert.Null(settings.MainFormWindowState);
		}
	}
}
