using System.ComponentModel;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// The values match the order of the extension panels; the labels shown to the user differ from
    /// some of the member names.
    /// </summary>
    public enum D3ExtendControlIndex
    {
        /// <summary>
        /// 垂直倍率
        /// </summary>
        [Description("垂直倍率")]
        RatioZ = 0,

        /// <summary>
        /// D3色設定
        /// </summary>
        [Description("色別設定")]
        D3Color = 1,

        /// <summary>
        /// アングル
        /// </summary>
        [Description("アングル")]
        Angle = 2,

        /// <summary>
        /// 表面照明
        /// </summary>
        [Description("ライティング")]
        Lighting = 3,

        /// <summary>
        /// X Y方向切り取り
        /// </summary>
        [Description("X Y方向フィルタリング")]
        XYClipping = 4,
    }
}
