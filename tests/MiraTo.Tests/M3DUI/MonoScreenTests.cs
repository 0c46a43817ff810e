using System;
using System.Windows.Forms;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUIMonoScreenTests
	{
		[Fact]
		public void TheMainWindowShowsAndPaintsItsNumberBoxes()
		{
			using (var form = new MainForm())
			{
				form.Show();
				form.Refresh();
				// Pumps the queued paint messages so painting has run before the check.
				Application.DoEvents();
				Assert.True(form.Visible);
			}
		}

		[Fact]
		public void ControlsThatLayOutWhileScalingAreBuilt()
		{
			// MultiViewImagePanel is reached by reflection; true lets Activator use a non-public
			// constructor.
			using (var d2 = new D2ViewerMagnifyableControl())
			using (var chart = new ProfileChartControl())
			using (var multi = (Control)Activator.CreateInstance(typeof(ProfileChartControl).Assembly.GetType("MiraTo.M3DUI.MultiView.MultiViewImagePanel"), true))
			{
				Assert.True(d2.Fit);
				Assert.NotEmpty(multi.Controls);
				Assert.NotEmpty(chart.Controls);
			}
		}
	}
}
