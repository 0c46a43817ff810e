using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.WindowLayout;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class WindowControllerTests
	{
		internal class Factory : M3DFactoryBase
		{
			public override IMainForm CreateMainForm()
			{
				return new MainForm();
			}
		}

		/// <summary>Runs the body with the factory making the program's MainForm, then puts the former factory back.</summary>
		internal static void WithMainForm(System.Action body)
		{
			IM3DFactory old = M3DFactory.Instance;
			M3DFactory.Initialize(new Factory());
			try
			{
				body();
			}
			finally
			{
				M3DFactory.Initialize(old);
			}
		}

		/// <summary>
		/// Records which overload a line-up called and with what.
		/// </summary>
		private class RecordingLayout : IWindowLayout
		{
			public readonly List<string> Calls = new List<string>();

			public void FullDocument(Size clientSize, Form documentForm, Form chartForm, Form resultListForm) { Calls.Add("full+chart"); }
			public void FullDocument(Size clientSize, Form documentForm, Form resultListForm) { Calls.Add("full"); }
			public void LineupSubWindows(Size clientSize, Form chartForm, Form resultListForm) { Calls.Add("sub+chart " + (chartForm is MiraTo.M3DUI.Profile.ProfileChartForm)); }
			public void LineupSubWindows(Size clientSize, Form resultListForm) { Calls.Add("sub " + (resultListForm.Controls[0] is ResultListControl)); }
		}

		[Fact]
		public void TheSubWindowsFollowTheLayoutOfTheModeAndTheWindowCommands()
		{
			WithMainForm(() =>
			{
				var controller = new WindowController(new DocumentManager());
				using (var main = (Form)controller.MainForm)
				{
					Assert.True(main.IsMdiContainer);
					var layout = new RecordingLayout();
					// With no document the mode is Browse.
					controller.SetWindowLayout(D3MeasurementMode.Browse, layout);
					main.Show();

					controller.ProfileChartVisible = true;
					controller.ResultListVisible = false;
					Assert.True(controller.MainForm.CommandSet.WindowCommands.ProfileChartCommand.Checked);
					Assert.False(controller.MainForm.CommandSet.WindowCommands.ResultListCommand.Checked);
					controller.LineupSubWindows();

					controller.ProfileChartVisible = false;
					// Lining up all with no document lines up only the sub windows.
					controller.LineUpAll();

					Assert.Equal(new[] { "sub+chart True", "sub True" }, layout.Calls);
					Assert.Same(main, controller.ResultListForm.MdiParent);
				}
			});
		}
	}
}
