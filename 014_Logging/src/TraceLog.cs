/*
 * Writes timestamped lines to System.Diagnostics.Trace, optionally through one file listener that
 * InitializeFile swaps in. Multi-line messages get the stamp on the first line and indented
 * continuation lines, and each write is flushed.
 */
using System;
using System.Diagnostics;

namespace Logging {
	public static class TraceLog {
		const string TimeFormat = "yyyy/MM/dd HH:mm:ss";

		static TextWriterTraceListener listener;
		
		/// <summary>
		/// Listenerの初期化を行います。
		/// </summary>
		public static void InitializeFile(string _fileName) {
			// Removing and disposing the old listener first keeps repeated calls from stacking
			// file listeners.
			if(listener != null) {
				Trace.Listeners.Remove(listener);
				listener.Dispose();
				listener = null;
			}

			// A null or empty name leaves no file listener from this class.
			if(string.IsNullOrEmpty(_fileName)) {
				return;
			}

			listener = new TextWriterTraceListener(_fileName);
			Trace.Listeners.Add(listener);
		}

		public static void WriteLine(string _message) {
			// Mapping CRLF to LF lets a single Split('\n') handle both line endings.
			_message = _message.Replace("\r\n", "\n");
			var lines = _message.Split('\n');
			var time = DateTime.Now.ToString(TimeFormat);
			Trace.WriteLine(string.Format("{0} {1}", time, lines[0]));
			for(int i=1; i < lines.Length; i++) {
				// Twenty spaces equal the 19-character stamp plus its separator, aligning
				// continuation text under the message.
				Trace.WriteLine(string.Format("                    {0}", lines[i]));
			}
			Trace.Flush();
		}
		public static void WriteLine(string _format, params object[] _args) {
			WriteLine(string.Format(_format, _args));
		}
		/// <summary>
		/// The string overloads pack their arguments into an array and forward to the params
		/// overload.
		/// </summary>
		public static void WriteLine(string _format, string _arg1) {
			WriteLine(_format, new Object[] {_arg1});
		}
		public static void WriteLine(string _format, string _arg1, string _arg2) {
			WriteLine(_format, new Object[] {_arg1, _arg2});
		}
		public static void WriteLine(string _format, string _arg1, string _arg2, string _arg3) {
			WriteLine(_format, new Object[] {_arg1, _arg2, _arg3});
		}
		public static void WriteLine(string _format, string _arg1, string _arg2, string _arg3, string _arg4) {
			WriteLine(_format, new Object[] {_arg1, _arg2, _arg3, _arg4});
		}

		public static void WriteExceptionInfo(Exception _ex) {
			WriteLine(_ex.ToString());
		}
	}
}
