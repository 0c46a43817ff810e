using MiraTo.M3DApp;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
    // IStandardMainController stands in StandardMainController.cs (the fuller copy, over IMainController).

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
