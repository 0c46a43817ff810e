/*
 * Lists the simple profile angle methods: 2, 3 or 4 points, or two lines, implicitly numbered 0 to
 * 3 in declaration order.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.SimpleProfile
{
    /// <summary>   
    /// 単純断面図のアングルに対する計測の計算メソッドを列挙します。
    /// </summary>
    public enum SimpleProfileAngleMethodIndex
    {
        [Description("2点")]
        Point2,
        [Description("3点")]
        Point3,
        [Description("4点")]
        Point4,
        [Description("線2本")]
        Lines2
    }
}
