/*
 * Lists the pseudo-color schemes with explicit values 0 to 12: ten single named schemes, then
 * custom schemes of 3, 5 and 10 colors. The explicit numbers keep each member's integer fixed even
 * if the members are reordered.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.D3View
{
    public enum PseudoColorIndex
    {
        [Description("Rainbow")]
        Rainbow = 0,
        [Description("Mono")]
        Mono = 1,
        [Description("Red")]
        Red = 2,
        [Description("Green")]
        Green = 3,
        [Description("Blue")]
        Blue = 4,
        [Description("Cyan")]
        Cyan = 5,
        [Description("Magenta")]
        Magenta = 6,
        [Description("Yellow")]
        Yellow = 7,
        [Description("Gold")]
        Gold = 8,
        [Description("White")]
        White = 9,
        [Description("カスタム3色")]
        Color3 = 10,
        [Description("カスタム5色")]
        Color5 = 11,
        [Description("カスタム10色")]
        Color10 = 12
    }
}
