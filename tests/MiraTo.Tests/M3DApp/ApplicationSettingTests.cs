/*
 * Checks that the application settings survive a trip through their store: after Save, a fresh
 * instance's Reload must return the values written. This covers the document form's mode and split
 * position and the angle/zoom presets. The last two tests never write the store. They check that a
 * zero form mode falls back to the default, and that a clone is independent of its source.
 */
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.M3DApp;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The application settings go through the user settings store; the tests that write it put
	/// back what it held before.
	/// </summary>
	public class ApplicationSettingTests
	{
		[Fact]
		public void SavedSettingsAreReadBackByANewInstance()
		{
			// Stored reloads a separate instance, so it holds a snapshot taken before this test
			// writes anything; saving it in finally writes the snapshot back even if an assertion
			// fails.
			var original = Stored();
			try
			{
				var form = new DocumentFormSetting();
				var setting = new ApplicationSetting(form);
				setting.Reload();
				setting.ZCorrectionCoefficient = 1.25;
				setting.XYUnit = CalibrationUnit.um;
				setting.ZUnit = CalibrationUnit.nm;
				form.D3DocumentFormMode = D3DocumentFormMode.ShowD2;
				form.DocumentFormSplitPos = 0.4;
				// The second preset has a comma and a space in its name and a fractional zoom, so
				// the checks below show both come back unchanged.
				setting.D3ViewAngle.AngleZoomValues = new[]
				{
					new AngleZoomValue(1, "Top", 0, 0, 0, 2),
					new AngleZoomValue(4, "Side, tilted", -90, 0, 45, 1.5),
				};
				setting.Save();

				var backForm = new DocumentFormSetting();
				var back = new ApplicationSetting(backForm);
				back.Reload();
				Assert.Equal(1.25, back.ZCorrectionCoefficient);
				Assert.Equal(CalibrationUnit.um, back.XYUnit);
				Assert.Equal(CalibrationUnit.nm, back.ZUnit);
				Assert.Equal(D3DocumentFormMode.ShowD2, backForm.D3DocumentFormMode);
				Assert.Equal(0.4, backForm.DocumentFormSplitPos);
				var values = back.D3ViewAngle.AngleZoomValues;
				Assert.Equal(new[] { 1, 4 }, values.Select(v => v.ID));
				Assert.Equal(new[] { "Top", "Side, tilted" }, values.Select(v => v.Name));
				Assert.Equal(new[] { -90.0, 0.0, 45.0, 1.5 }, new[] { values[1].AngleX, values[1].AngleY, values[1].AngleZ, values[1].Zoom });
			}
			finally
			{
				original.Save();
			}
		}

		[Fact]
		public void AnEmptyPresetListComesBackAsTheDefaultPresets()
		{
			var original = Stored();
			try
			{
				var setting = new ApplicationSetting();
				setting.Reload();
				setting.D3ViewAngle.AngleZoomValues = new AngleZoomValue[0];
				setting.Save();

				var back = new ApplicationSetting();
				back.Reload();
				// The presets start from the configured view, the view from above and the front
				// view, named by their position.
				var values = back.D3ViewAngle.AngleZoomValues;
				Assert.Equal(new[] { "Pattern1", "Pattern2", "Pattern3" }, values.Select(v => v.Name));
				Assert.Equal(new[] { -60.0, 0.0, -90.0 }, values.Select(v => v.AngleX));
			}
			finally
			{
				original.Save();
			}
		}

		[Fact]
		public void AnUnsetFormModeKeepsTheTwoViewDefault()
		{
			var form = new DocumentFormSetting();
			// A mode of zero counts as unset and gives the combined 3D+2D mode, while a set value
			// such as ShowD3 is kept as it is.
			form.Reload(new SettingsWrapper { D3DocumentFormMode = 0 });
			Assert.Equal(D3DocumentFormMode.ShowD3D2, form.D3DocumentFormMode);
			form.Reload(new SettingsWrapper { D3DocumentFormMode = (int)D3DocumentFormMode.ShowD3 });
			Assert.Equal(D3DocumentFormMode.ShowD3, form.D3DocumentFormMode);
		}

		[Fact]
		public void ACloneKeepsItsOwnValues()
		{
			var setting = new ApplicationSetting();
			setting.Reload();
			setting.ZCorrectionCoefficient = 2.0;
			setting.D3ViewAngle.AngleZoomValues = new[] { new AngleZoomValue(1, "A", 10, 20, 30, 1) };

			var clone = (ApplicationSetting)setting.Clone();
			setting.ZCorrectionCoefficient = 3.0;
			// The preset is changed in place on the original after cloning, and the clone must
			// still read 10, so Clone has to copy the preset elements themselves and not only the
			// array reference.
			setting.D3ViewAngle.AngleZoomValues[0].AngleX = 99;

			Assert.Equal(2.0, clone.ZCorrectionCoefficient);
			Assert.Equal(10, clone.D3ViewAngle.AngleZoomValues[0].AngleX);
		}

		private static ApplicationSetting Stored()
		{
			var setting = new ApplicationSetting();
			setting.Reload();
			return setting;
		}
	}
}
