using System;
using System.Reflection;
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
	}
}
