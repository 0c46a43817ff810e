/*
 * Chooses the noise cut target: outside the 2D maximum or inside the 2D minimum.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit
{
    public enum NoiseCutTarget
    {
        [Description("2D最大値より外側")]
        Outer,
        [Description("2D最小値より内側")]
        Inner
    }
}
