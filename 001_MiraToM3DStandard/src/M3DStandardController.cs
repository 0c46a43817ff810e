using MiraTo.M3DApp;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
    /// <summary>
    /// M3DStandardを起動する時のC# mainを持つクラス
    /// </summary>
    internal interface IStandardMainController : System.IDisposable
    {
        void Run();
    }

    /// <summary>
    /// Startup kinds. The values are explicit and 2 is unused, so new members must not reuse them
    /// by accident.
    /// </summary>
    internal enum StartupCommandTypes
    {
        /// <summary>
        /// 通常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// WinROOF
        /// </summary>
        WinROOF = 1,
        /// <summary>
        /// WinROOFデモ
        /// </summary>
        WinROOFDemo = 3,
    }
}
