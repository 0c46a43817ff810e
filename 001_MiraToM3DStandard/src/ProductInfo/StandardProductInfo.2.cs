using System;

namespace MiraTo.M3DStandard.ProductInfo
{
    /// <summary>
    /// 標準版のオプション番号
    /// </summary>
    internal enum StandardOptionNumber
    {
        /// <summary>
        /// 自動ダイス製作システム
        /// </summary>
        AutoDies = 44,
        /// <summary>
        /// Option numbers are licence identifiers and must match the licence. They are not
        /// sequential and must not be renumbered.
        /// </summary>
        VelteTro = 45,
        RenviTro = 48,
        /// <summary>
        /// 拡大深さ計算システム
        /// </summary>
        SyteVex = 51,
        AlnoRo = 52,
        ValnoTec = 57,
    }

    /// <summary>
    /// Bit flags for optional file kinds, so several can be combined. Each new member needs its own
    /// bit.
    /// </summary>
    [Flags]
    internal enum StandardOptionFiles {
        None = 0,
        /// <summary>
        /// レイアウトファイル（DPL）
        /// </summary>
        DPLayout = 0x1,
        /// <summary>
        /// 差込判定ファイル（VK3)
        /// </summary>
        FileVK3 = 0x2,

        ScopemanView = 0x04,
    }
}
