/*
 * Chooses which profile the horizontal cursor follows: base (0) or subject (1).
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Profile
{
    public enum HorizontalCursorFollowLineIndex
    {
        [Description("基準プロファイル")]
        Base = 0,

        [Description("対象プロファイル")]
        Subject = 1
    }
}
