using System.ComponentModel;

namespace MiraTo.M3DUI.Geometry
{
    /// <summary>
    /// 表示形状を示す列挙型です。
    /// </summary>
    public enum GeometryShapeIndex
    {
        /// <summary>
        /// 凸
        /// </summary>
        [Description("凸")]
        Convex,

        /// <summary>
        /// 凹
        /// </summary>
        [Description("凹")]
        Concave
    }
}
