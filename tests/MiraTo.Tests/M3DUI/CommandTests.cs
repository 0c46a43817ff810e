using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUICommandTests
	{
		[Fact]
		public void HidingThe3DViewCommandsHidesTheAngleCommandsAndTheMenusFixCommand()
		{
			var commands = new D3ViewCommandSet();
			var zoom = new NumericUpDown();
			commands.AngleCommands.ZoomCommand.Add(zoom);

			commands.Visible = false;

			Assert.False(commands.AngleCommands.FixedCommand.Visible);
			Assert.False(commands.AngleCommands.RotationAxisFixedCommand.Visible);
			Assert.False(zoom.Visible);
		}

		[Fact]
		public void ACutoffSelectsTheListEntryOfTheSameKindAndValue()
		{
			var cutoff = new SelectedCommandComponent<ProfileRouchnessCutoffValue>();
			var list = new ComboBox();
			list.Items.AddRange(new object[] { "0.2", "0.2 mm", "80 um" });
			cutoff.AddControl(list,
				new ProfileRouchnessCutoffValue(true, 0.2),
				new ProfileRouchnessCutoffValue(false, 0.2),
				new ProfileRouchnessCutoffValue(false, 80));

			cutoff.SelectedValue = new ProfileRouchnessCutoffValue(false, 80);
			Assert.Equal(2, list.SelectedIndex);
			cutoff.SelectedValue = new ProfileRouchnessCutoffValue(false, 0.2);
			Assert.Equal(1, list.SelectedIndex);
		}

		[Fact]
		public void EnablingTheMagnificationKeepsItsModeAndEnablesTheSliderOfTheSliderMode()
		{
			var ratio = new MagnificaitonCommandComponent();
			var slider = new TrackBar();
			var box = new NumericUpDown();
			ratio.Add(slider);
			ratio.Add(box);

			ratio.Enabled = false;
			ratio.Enabled = true;

			Assert.False(ratio.OptionalEnabled);
			Assert.True(slider.Enabled);
			Assert.False(box.Enabled);
		}

		[Fact]
		public void AValueTheBoxRejectsLeavesLaterBoxChangesTaken()
		{
			var command = new ValuedCommandComponent();
			var box = new NumericUpDown();
			command.Add(box);

			Assert.ThrowsAny<System.ArgumentException>(() => command.Value = 2000);
			box.Value = 5;

			Assert.Equal(5, command.Value);
		}

		[Fact]
		public void AFractionalMaximumReachesTheBox()
		{
			var command = new ValuedCommandComponent();
			var box = new NumericUpDown { DecimalPlaces = 1 };
			command.Add(box);
			command.Maximum = 2.5;

			command.Value = 2.5;

			Assert.Equal(2.5m, box.Value);
		}

		[Fact]
		public void APageOutsideTheGroupIsSelectedWithoutAValueChange()
		{
			var mode = new SelectedCommandComponent<int>();
			var tabs = new TabControl();
			var pages = new[] { new TabPage("a"), new TabPage("b"), new TabPage("c") };
			tabs.TabPages.AddRange(pages);
			Assert.NotEqual(System.IntPtr.Zero, tabs.Handle);
			mode.AddControl(new[] { pages[0], pages[1] }, 0, 1);
			int runs = 0;
			mode.Execute += (s, e) => runs++;

			tabs.SelectedTab = pages[2];

			Assert.Same(pages[2], tabs.SelectedTab);
			Assert.Equal(0, runs);
			Assert.Equal(0, mode.SelectedValue);
		}

		[Theory]
		[InlineData(D3DocumentFormMode.ShowD3, true, false)]
		[InlineData(D3DocumentFormMode.ShowD2, false, true)]
		[InlineData(D3DocumentFormMode.ShowD3D2, true, true)]
		public void TheFormModeTellsWhichViewersAreShown(D3DocumentFormMode mode, bool d3, bool d2)
		{
			Assert.Equal(d3, mode.IsShowD3());
			Assert.Equal(d2, mode.IsShowD2());
		}

		[Fact]
		public void ColorPickerParsesTheCodeAndReportsOnlyRealChanges()
		{
			var picker = new ColorComboBoxCtrl();
			int changes = 0;
			picker.ValueChanged += (s, e) => changes++;

			picker.ColorCode = "FF8000";
			Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), picker.Color.ToArgb());
			picker.Color = Color.FromArgb(255, 128, 0);
			Assert.Equal(1, changes);
			Assert.Equal("FF8000", picker.ColorCode);
		}

		[Fact]
		public void ResourceTextsAndImagesLoad()
		{
			Assert.Equal("プロファイルの高さ", MeasurementItemNames.ProfileHeight);
			var images = new ResourceManager("MiraTo.M3DUI.Resources.CheckBoxImages", typeof(FileCommandSet).Assembly);
			Assert.IsType<Bitmap>(images.GetObject("Chk100_CheckedNormal"));
		}
	}
}
