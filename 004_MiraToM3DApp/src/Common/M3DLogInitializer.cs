/*
 * Points the 3D viewer library's logging at the application's TraceLog. InitializeFile passes the
 * file name to TraceLog and then installs an adapter that forwards every write to TraceLog, or
 * installs null when the name is null or empty.
 */
using System;
using MiraTo.D3Viewer.Core.Logging;
using Logging;

namespace MiraTo.M3DApp.Common
{
	public static class M3DLogInitializer
	{
		public static void InitializeFile(string _fileName)
		{
			TraceLog.InitializeFile(_fileName);
			if (string.IsNullOrEmpty(_fileName))
			{ m_d3ViewerLogger = null; }
			else
			{ m_d3ViewerLogger = new D3ViewerLogger(); }
			global::MiraTo.D3Viewer.Core.Logging.D3ViewerLogger.SetLogger(m_d3ViewerLogger);
		}

		private static D3ViewerLogger m_d3ViewerLogger = null;

		/// <summary>
		/// Each overload forwards unchanged to the TraceLog method of the same shape, so formatting
		/// is left to TraceLog.
		/// </summary>
		class D3ViewerLogger : ID3ViewerLogger
		{
			public void WriteLine(string _message)
			{ TraceLog.WriteLine(_message); }
			public void WriteLine(string _format, params object[] _args)
			{ TraceLog.WriteLine(_format, _args); }
			public void WriteLine(string _format, string _arg1)
			{ TraceLog.WriteLine(_format, _arg1); }
			public void WriteLine(string _format, string _arg1, string _arg2)
			{ TraceLog.WriteLine(_format, _arg1, _arg2); }
			public void WriteLine(string _format, string _arg1, string _arg2, string _arg3)
			{ TraceLog.WriteLine(_format, _arg1, _arg2, _arg3); }
			public void WriteLine(string _format, string _arg1, string _arg2, string _arg3, string _arg4)
			{ TraceLog.WriteLine(_format, _arg1, _arg2, _arg3, _arg4); }
			public void WriteExceptionInfo(Exception _ex)
			{ TraceLog.WriteExceptionInfo(_ex); }
		}
	}
}
