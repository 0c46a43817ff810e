/*
 * Lists high, middle and low resolution, implicitly numbered 0 to 2 in that order.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.D3View
{
    public enum ResolutionIndex
    {
        [Description("高解像度")]
        High,
        [Description("中解像度")]
        Middle,
        [Description("低解像度")]
        Low
    }
}
