using System.Windows.Forms;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class ControlAlignmentTests
	{
		[Fact]
		public void RightAlignmentFollowsTheReferenceAndSnapsBackAHandMovedControl()
		{
			var reference = new Label { Left = 10, Width = 100 };
			var control = new Label { Left = 0, Width = 30 };
			var alignment = new ControlAlignment { Align = ControlAlign.Right, Reference = reference };
			alignment.Components = new[] { control };
			// Right edges meet: 10 + 100 − 30 = 80.
			Assert.Equal(80, control.Left);

			reference.Left = 50;
			// Moving the reference moves the control with it: 50 + 100 − 30 = 120.
			Assert.Equal(120, control.Left);

			// A hand move is undone at once, back to 120.
			control.Left = 3;
			Assert.Equal(120, control.Left);
		}

		[Fact]
		public void VerticalCenterKeepsTheControlsMiddleOnTheReferencesMiddle()
		{
			var reference = new Label { Top = 20, Height = 40 };
			var control = new Label { Top = 0, Height = 10 };
			// Align is left at its default, which centers vertically here.
			var alignment = new ControlAlignment { Reference = reference };
			alignment.Components = new[] { control };
			// The middles meet: 20 + 40 / 2 − 10 / 2 = 35.
			Assert.Equal(35, control.Top);

			control.Height = 20;
			// A taller control moves up: 40 − 20 / 2 = 30.
			Assert.Equal(30, control.Top);
		}
	}
}
