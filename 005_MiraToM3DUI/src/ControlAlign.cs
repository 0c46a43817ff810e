/*
 * Lists six alignment choices, three horizontal and then three vertical, each with a Description
 * attribute; without explicit values, they number 0 to 5 in declaration order.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI
{
    public enum ControlAlign
    {
        /// <summary>左</summary>
        [Description("左")]
        Left,

        /// <summary>右</summary>
        [Description("右")]
        Right,

        /// <summary>水平方向中央</summary>
        [Description("水平方向中央")]
        HorizontalCenter,

        /// <summary>上</summary>
        [Description("上")]
        Top,

        /// <summary>下</summary>
        [Description("下")]
        Bottom,

        /// <summary>垂直方向中央</summary>
        [Description("垂直方向中央")]
        VerticalCenter,
    }
}
