/*
 * Chooses a radius from 2 or 3 points; implicit values make Point2 0 and Point3 1.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.SimpleProfile
{
    /// <summary>   
    /// 単純断面図の半径に対する計測の計算メソッドを列挙します。
    /// </summary>
    public enum SimpleProfileCircleMethodIndex
    {
        [Description("2点")]
        Point2,
        [Description("3点")]
        Point3
    }
}
