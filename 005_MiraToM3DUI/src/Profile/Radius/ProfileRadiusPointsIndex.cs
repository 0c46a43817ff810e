/*
 * Chooses two or three radius points; each value equals the count minus two.
 */
namespace MiraTo.M3DUI.Profile.Radius
{
    public enum ProfileRadiusPointsIndex
    {
        Points2 = 0,
        Points3 = 1,
    }
}
