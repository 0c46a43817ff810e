/*
 * Chooses the noise cut method: averaging (Interpolation) or filling with a constant value.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit
{
    public enum NoiseCutAlgorithm
    {
        [Description("平均化")]
        Interpolation,
        [Description("一定値で埋める")]
        Fill
    }
}
