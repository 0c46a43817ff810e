using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 高さ画像情報を表します。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct VsiHeightData
    {
        /// <summary>
        /// 高さデータ（float*）
        /// </summary>
        public IntPtr Data;
        
        /// <summary>
        /// 1ライン辺りのサイズ（右方向に+1）
        /// </summary>
        public int Width;

        /// <summary>
        /// 縦サイズ（下方向に+1）
        /// </summary>
        public int Height;
    };


}
