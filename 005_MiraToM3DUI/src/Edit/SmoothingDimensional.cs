/*
 * Chooses one-dimensional or two-dimensional smoothing, numbered 0 and 1.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit
{
    public enum SmoothingDimensional
    {
        [Description("1次元")]
        One,
        [Description("2次元")]
        Two
    }

}
