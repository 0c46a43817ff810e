/*
 * Forwards log lines and exception details to the logger set through D3ViewerLogger.SetLogger.
 * Every method checks for a logger first and does nothing when none is set, so callers can log
 * without checking themselves.
 */
using System;

namespace MiraTo.D3Viewer.Core.Logging
{
    /// <summary>
    /// Supports WritExceptionInfo function.
    /// </summary>
    internal class TraceLog
    {
        public static void WriteLine(string _format, string _arg1, string _arg2, string _arg3, string _arg4)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_format, _arg1, _arg2, _arg3, _arg4);
            }
        }

        public static void WriteLine(string _format, string _arg1, string _arg2, string _arg3)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_format, _arg1, _arg2, _arg3);
            }
        }

        public static void WriteLine(string _format, string _arg1, string _arg2)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_format, _arg1, _arg2);
            }
        }

        public static void WriteLine(string _format, string _arg1)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_format, _arg1);
            }
        }

        /// <summary>
        /// Covers formats with more arguments than the fixed-string overloads, or arguments that
        /// are not strings.
        /// </summary>
        public static void WriteLine(string _format, params object[] _args)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_format, _args);
            }
        }

        public static void WriteLine(string _message)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteLine(_message);
            }
        }

        public static void WriteExceptionInfo(Exception _ex)
        {
            if (D3ViewerLogger.Logger != null)
            {
                D3ViewerLogger.Logger.WriteExceptionInfo(_ex);
            }
        }
    }
}
