/*
 * Logging contract with WriteLine overloads taking a format plus one to four strings or an object
 * array, a plain message overload, and exception output.
 */
using System;

namespace MiraTo.D3Viewer.Core.Logging
{
    /// <summary>ログ出力のインターフェイス</summary>
    public interface ID3ViewerLogger
    {
        void WriteLine(string _format, string _arg1, string _arg2, string _arg3, string _arg4);
        void WriteLine(string _format, string _arg1, string _arg2, string _arg3);
        void WriteLine(string _format, string _arg1, string _arg2);
        void WriteLine(string _format, string _arg1);
        void WriteLine(string _format, object[] _args);
        void WriteLine(string _message);

        /// <summary>例外情報を出力</summary>
        void WriteExceptionInfo(Exception _ex);
    }
}
