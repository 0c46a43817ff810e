/*
 * Chooses step height from two areas or from an area plus a point, implicitly numbered 0 and 1.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.SimpleProfile
{
    /// <summary>   
    /// 単純断面図の段差に対する計測の計算メソッドを列挙します。
    /// </summary>
    public enum SimpleProfileStepHighMethodIndex
    {
        [Description("2領域")]
        Area2,
        [Description("領域＋点")]
        AreaAndPoint
    }
}
