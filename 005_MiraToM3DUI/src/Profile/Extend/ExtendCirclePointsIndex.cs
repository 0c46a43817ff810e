/*
 * Chooses two or three circle points; each value equals the count minus two.
 */
namespace MiraTo.M3DUI.Profile.Extend
{
    public enum ExtendCirclePointsIndex
    {
        Points2 = 0,
        Points3 = 1,
    }
}
