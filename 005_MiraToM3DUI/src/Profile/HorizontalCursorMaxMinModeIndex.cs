/*
 * Chooses what the horizontal cursor follows: the base, subject or both maxima and minima, or only
 * the maximum or minimum, values 0 to 4.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Profile
{
    public enum HorizontalCursorMaxMinModeIndex
    {
        [Description("基準最大最小に追従")]
        BaseMaxMin = 0,

        [Description("対象最大最小に追従")]
        SubjectMaxMin = 1,

        [Description("基準対象最大最小に追従")]
        BothMaxMin = 2,

        [Description("最大値に追従")]
        Max = 3,

        [Description("最小値に追従")]
        Min = 4
    }
}
