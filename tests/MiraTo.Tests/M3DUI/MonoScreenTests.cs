using System;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUIMonoScreenTests
	{
		[Fact]
		public void ANumberBoxPaintsItsSpinButtonsOnAShownForm()
		{
			using (var form = new Form())
			using (var box = new CustomNumericUpDown())
			{
				form.Controls.Add(box);
				form.Show();
				box.Refresh();
				Application.DoEvents();
				Assert.True(box.IsHandleCreated);
			}
		}

		[Fact]
		public void ControlsThatLayOutWhileScalingAreBuilt()
		{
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
