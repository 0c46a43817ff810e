/*
 * Chooses which vertical cursor the horizontal cursor follows: left (0) or right (1).
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Profile
{
    public enum HorizontalCursorFollowVCursorIndex
    {
        [Description("左")]
        Left = 0,
        [Description("右")]
        Right = 1,
    }
}
