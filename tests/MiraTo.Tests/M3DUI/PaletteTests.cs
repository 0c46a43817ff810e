using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.Serration;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUIPaletteTests
	{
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
	}
}
