/*
 * Round-trips the simple-profile display setting through a SettingsWrapper: Save writes the line
 * colours and the width, and Reload on a fresh instance reads them back.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.SimpleProfile;
using Xunit;

namespace MiraTo.Tests
{
	public class SimpleProfileSettingTests
	{
		[Fact]
		public void DisplaySettingIsWrittenBackAndReadAgainWithEveryLineColour()
		{
			var setting = new SimpleProfileDisplaySetting
			{
				D2ProfileLineColor = Color.FromArgb(255, 10, 20, 30),
				D2ProfileSelectedLineColor = Color.FromArgb(255, 40, 50, 60),
				D2ProfileLineWidth = 3,
			};
			var stored = new SettingsWrapper();
			setting.Save(stored);

			var back = new SimpleProfileDisplaySetting();
			back.Reload(stored);
			// Colours are compared by their ARGB values, because Color equality also compares how
			// the colour was named.
			Assert.Equal(setting.D2ProfileLineColor.ToArgb(), back.D2ProfileLineColor.ToArgb());
			Assert.Equal(setting.D2ProfileSelectedLineColor.ToArgb(), back.D2ProfileSelectedLineColor.ToArgb());
			Assert.Equal(3, back.D2ProfileLineWidth);
			// This final check relies on the setting type's own Equals.
			Assert.Equal(setting, back);
		}
	}
}
