using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.Serration;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUIPaletteTests
	{
		/// <summary>
		/// Empty marker type; pages are found by this instance, so a second ToolType finds none.
		/// </summary>
		private class ToolType : IExtendProfileType
		{
		}

		[Fact]
		public void PalettesBuildFromTheirResources()
		{
			using (var circle = new CircleControl())
			{
				Assert.NotEmpty(circle.Controls);
			}
		}

		[Fact]
		public void AnExtendToolPageIsFoundByItsProfileType()
		{
			var serration = new ToolType();
			var tabs = new ExtendProfileToolTabControl();
			tabs.AddToolTabPage(new ExtendSerrationToolTabPageControl(serration));

			ExtendProfileToolTabPage page = tabs.GetToolTabPage(serration);
			Assert.NotNull(page);
			Assert.Equal(SerrationResource.ToolTipSerration, page.ToolTipText);
			Assert.NotEmpty(page.Controls);
			Assert.Null(tabs.GetToolTabPage(new ToolType()));
		}

		[Fact]
		public void ASettingDialogsApplyButtonFollowsItsCommandAndPaintSelectionFollowsTheSetting()
		{
			using (var form = new AreaHeightSettingForm())
			{
				Button apply = Descendants(form).OfType<Button>().Single(b => b.Text == "Apply");
				// The button follows the command's Enabled at once, without pumping messages.
				form.ApplyCommand.Enabled = false;
				Assert.False(apply.Enabled);
				form.ApplyCommand.Enabled = true;
				Assert.True(apply.Enabled);

				// Setting the value to false selects the "No paint" radio button.
				form.ResultAreaPaintEnabled.SelectedValue = false;
				RadioButton noPaint = Descendants(form).OfType<RadioButton>().First(r => r.Text == "No paint");
				Assert.True(noPaint.Checked);
			}
		}

		/// <summary>
		/// Controls lists only direct children, so the walk recurses depth-first to reach controls
		/// nested in panels.
		/// </summary>
		private static IEnumerable<Control> Descendants(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in Descendants(c))
					yield return d;
			}
		}
	}
}
