using System;

using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    /// <summary>
    /// 有効なモードの種類
    /// </summary>
    [Flags]
    internal enum AvailableModes
    {
        /// <summary>
        /// 何もアクセスできない
        /// </summary>
        None = 0,
        /// <summary>
        /// 測定できないが表示するだけはできる
        /// </summary>
        Browse = 1,
        /// <summary>
        /// 表示ができず測定ならできる
        /// </summary>
        Measure = 2,

        /// <summary>
        /// 全機能使える
        /// </summary>
        Full = Browse | Measure
    }

    /// <summary>
    /// Decides whether browsing, measuring, both or neither are allowed based on the protection key
    /// check.
    /// </summary>
    internal interface IAvailableModeChecker
    {
        AvailableModes GetAvailableMode(IM3DHaspChecker protectChecker);
    }
}
