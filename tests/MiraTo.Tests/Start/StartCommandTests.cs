using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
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
		// so the program shows its own protect-key message (a message box captioned Error) and
		// no main window. The program loads MiraTo.dll beside itself, so it runs as its own
		// process on the test's display; its windows are read from the X server.
		[Fact]
		public void NormalStartEndsInProtectKeyMessage()
		{
			string folder = Path.GetDirectoryName(typeof(StartCommandTests).Assembly.Location);
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "MiraToM3DStandard.exe") + "\"")
			{
				UseShellExecute = false,
				RedirectStandardError = true,
				RedirectStandardOutput = true,
			};
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(info))
			{
				try
				{
					string[] titles = new string[0];
					for (int i = 0; i < 100 && Array.IndexOf(titles, MessageResource.Error) < 0 && !process.HasExited; i++)
					{
						Thread.Sleep(200);
						titles = XWindowTitles();
					}

					Assert.False(process.HasExited, process.HasExited ? process.StandardError.ReadToEnd() : null);
					Assert.Contains(MessageResource.Error, titles);
					Assert.DoesNotContain(titles, t => t.Contains("Measurement"));
				}
				finally
				{
					if (!process.HasExited)
					{
						process.Kill();
					}
				}
			}
		}

		[DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
		[DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
		[DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);

		/// <summary>
		/// Names of the top-level windows on the display (DISPLAY).
		/// </summary>
		private static string[] XWindowTitles()
		{
			List<string> titles = new List<string>();
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			try
			{
				IntPtr root, parent, children;
				int count;
				XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
				for (int i = 0; i < count; i++)
				{
					IntPtr name;
					if (XFetchName(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), out name) != 0 && name != IntPtr.Zero)
					{
						titles.Add(Marshal.PtrToStringAnsi(name));
						XFree(name);
					}
				}
				if (children != IntPtr.Zero)
				{
					XFree(children);
				}
			}
			finally
			{
				XCloseDisplay(display);
			}
			return titles.ToArray();
		}
	}
}
