/*
 * Six consecutive ints with Pack = 1 make a 24-byte block, which D3xMouseEvent embeds as its
 * motion part.
 */
using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct D3xMouseMotionData
    {
        // 位置データ
        public int Tx;

        public int Ty;

        public int Tz;

        // 回転データ
        public int Rx;

        public int Ry;

        public int Rz;
    }
}
