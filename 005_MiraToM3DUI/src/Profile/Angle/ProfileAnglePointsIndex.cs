/*
 * Chooses 2, 3 or 4 angle points; each value equals the count minus two.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Profile.Angle
{
    public enum ProfileAnglePointsIndex
    {
        [Description("2点")]
        Points2 = 0,
        [Description("3点")]
        Points3 = 1,
        [Description("4点")]
        Points4 = 2,
    }

}
