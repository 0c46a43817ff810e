/*
 * Lists the peak types Top, Bottom and OnePoint, fixed at 0, 1 and 2.
 */
namespace MiraTo.M3DUI.Profile.Extend
{
    public enum ExtendProfilePeakTypeIndex
    {
        Top = 0,
        Bottom = 1,
        OnePoint = 2,
    }
}
