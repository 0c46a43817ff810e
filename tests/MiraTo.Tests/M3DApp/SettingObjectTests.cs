using System.Collections.Generic;
using System.Drawing;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class SettingObjectTests
	{
		[Fact]
		public void ReloadNotifiesTheChangedValuesOnceAndSaveWritesThemBack()
		{
			var stored = new SettingsWrapper();
			stored.ProfileResultLabelVisible = true;
			stored.ProfileLineHorizontalCursorVisible = false;
			stored.ProfileLineVerticalCursorVisible = true;

			var profile = new ProfileSetting();
			var events = new List<SettingPropertyChangedEventArgs>();
			profile.PropertyChanged += (s, e) => events.Add(e);
			// Reload raises a single event listing only the values that differ. The vertical
			// cursor was already true, so it is absent. The stored ProfileResultLabelVisible shows
			// up as MeasurementResultLabelVisible.
			profile.Reload(stored);

			var e1 = Assert.Single(events);
			Assert.True(e1.ContainsPropertyName("MeasurementResultLabelVisible"));
			Assert.True(e1.ContainsPropertyName("ProfileLineHorizontalCursorVisible"));
			Assert.False(e1.ContainsPropertyName("ProfileLineVerticalCursorVisible"));
			Assert.False(profile.IsUpdating);

			// A single setter raises its own event outside Reload.
			profile.PointHeightResultLabelVisible = true;
			Assert.Equal(2, events.Count);
			Assert.True(events[1].ContainsPropertyName("PointHeightResultLabelVisible"));

			var saved = new SettingsWrapper();
			profile.Save(saved);
			Assert.True(saved.ProfileResultLabelVisible);
			// PointHeightResultLabelVisible is saved as ProfilePointHeightLabelVisible.
			Assert.True(saved.ProfilePointHeightLabelVisible);
			Assert.False(saved.ProfileLineHorizontalCursorVisible);
		}

		[Fact]
		public void PointDrawingIsReadBackAndIgnoresMalformedText()
		{
			var drawing = new PointDrawingSetting { Color = Color.FromArgb(128, 1, 2, 3), LineWidth = 3, Size = 15 };
			var back = new PointDrawingSetting();
			back.Deserialize(drawing.Serialize());
			// Colours are compared by ARGB because Color equality also compares names.
			Assert.Equal(drawing.Color.ToArgb(), back.Color.ToArgb());
			Assert.Equal(3, back.LineWidth);
			Assert.Equal(15, back.Size);

			// An alpha of 300 is out of range, so the whole text is rejected and LineWidth stays
			// 3. Text without fields is ignored as well.
			back.Deserialize("LineWidth=9,Size=9,Color={300,0,0,0};");
			back.Deserialize("garbage");
			Assert.Equal(3, back.LineWidth);
			Assert.Equal(drawing.Color.ToArgb(), back.Color.ToArgb());
		}

		[Fact]
		public void DecimalDigitsChangeIsAnnouncedOnlyWhenTheValueChanges()
		{
			var stored = new SettingsWrapper();
			stored.DecimalDigits = 4;
			var preference = new PreferenceSetting();
			int changed = 0;
			preference.NumberOfDecimalDigitsChanged += (s, e) => changed++;
			preference.Reload(stored);
			// A second Reload with the same value announces nothing.
			preference.Reload(stored);
			Assert.Equal(1, changed);
			Assert.Equal(4, preference.NumberOfDecimalDigits);
		}
	}
}
