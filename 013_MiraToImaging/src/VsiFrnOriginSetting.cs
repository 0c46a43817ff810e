using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 座標の原点設定を表します。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsiFrnOriginSetting
    {
        /// <summary>
        /// 原点の位置（画像座標）
        /// </summary>
        public VsPoint Location;
    }
}
