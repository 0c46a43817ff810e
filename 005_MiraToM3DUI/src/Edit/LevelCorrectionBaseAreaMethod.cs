/*
 * Chooses the level correction base area: three points or the whole area.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit
{
    public enum LevelCorrectionBaseAreaMethod
    {
        [Description("3点")]
        Points3,
        [Description("全面")]
        WholeArea
    }
}
