using System;
using System.Reflection;
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;
using Xunit;

namespace MiraTo.Tests
{
	public class StartCommandTests
	{
		// Program.Main skips the protect-key check only for the partner program's demo start;
		// "-Demo" shifts the mode argument one place right. The parsing types are internal.
		[Theory]
		[InlineData(new string[0], "Normal", "Measurement")]
		[InlineData(new[] { "-Demo", "meas" }, "Normal", "Measurement")]
		[InlineData(new[] { "-WinROOF", "meas" }, "WinROOF", "Measurement")]
		[InlineData(new[] { "-WinROOF", "-Demo", "meas" }, "WinROOFDemo", "Measurement")]
		[InlineData(new[] { "-WinROOF", "-Demo" }, "WinROOFDemo", "Display")]
		public void CommandLineDecidesLicenceCheckAndMode(string[] args, string commandType, string startupMode)
		{
			Type factory = Assembly.Load("MiraToM3DStandard").GetType("MiraTo.M3DStandard.CommandArgsFactory", true);
			object parsed = factory.GetMethod("CreateCommandArgs").Invoke(null, new object[] { args });

			Assert.Equal(commandType, parsed.GetType().GetProperty("CommandType").GetValue(parsed).ToString());
			Assert.Equal(startupMode, parsed.GetType().GetProperty("StartupMode").GetValue(parsed).ToString());
		}

		// The normal start runs the protect-key check; the DorveTra stand-in refuses every key,
		// so Main shows the program's own protect-key message and returns before any window.
		[Fact]
		public void NormalStartEndsInProtectKeyMessage()
		{
			Assembly program = Assembly.Load("MiraToM3DStandard");
			string caption = null;
			string text = null;
			bool mainWindowOpened = false;
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form is MiraTo.M3DUI.MainForm)
						{
							mainWindowOpened = true;
							form.Close();
							return;
						}
						if (form.GetType().Name != "MessageBoxForm")
						{
							continue;
						}
						// Mono's message box keeps its text in a field of its own form.
						FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
						caption = form.Text;
						text = textField != null ? (string)textField.GetValue(form) : null;
						timer.Stop();
						form.Close();
						return;
					}
				};
				timer.Start();
				program.EntryPoint.Invoke(null, new object[] { new string[0] });
			}

			string title = (string)program.GetType("MiraTo.M3DStandard.M3DStandardResource", true)
				.GetProperty("ApplicationTitle", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			Assert.False(mainWindowOpened);
			Assert.Equal(MessageResource.Error, caption);
			Assert.Equal(string.Format(MessageResource.HaspCheckError, title), text);
		}
	}
}
