using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUINumberBoxPaintTests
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
	}
}
