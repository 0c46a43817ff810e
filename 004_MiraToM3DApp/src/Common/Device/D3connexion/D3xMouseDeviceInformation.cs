/*
 * Lays out device information sequentially with Pack = 1 and no padding, for exchange with native
 * code.
 */
using System.Runtime.InteropServices;


namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct D3xMouseDeviceInformation
    {
        public int DeviceType;          // デバイスタイプ
        public int NumberOfButtons;     // ボタンの数
        public int MajorVersion;        // ファームウェアのバージョン（メジャー番号）
        public int MinorVersion;        // ファームウェアのバージョン（マイナー番号）

        /// <summary>
        /// ByValTStr embeds the string as a fixed inline buffer of 128 characters after the four
        /// ints, so a longer string is cut off when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Firmware;         // 機種固有の情報
    }
}
