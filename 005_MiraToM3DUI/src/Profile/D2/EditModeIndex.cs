/*
 * Chooses free, horizontal-only or vertical-only line movement, numbered 0 to 2.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Profile.D2
{
    public enum EditModeIndex
    {
        [Description("自由移動")]
        Free,
        [Description("水平移動")]
        Horizontal,
        [Description("垂直移動")]
        Vertical
    }
}
