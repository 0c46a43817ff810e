/*
 * Declares two public types with no members: a checker class and an exception type derived from
 * System.Exception.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// HASP認証オブジェクト
    /// 
    /// デバッグビルドの場合はダミー
    /// </summary>
    public class HaspChecker
    { }

    public class HaspException : System.Exception
    { }
}
