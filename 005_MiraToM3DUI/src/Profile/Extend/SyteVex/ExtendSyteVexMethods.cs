/*
 * Lists the method choices ComparisonProfile, Circle and Average, fixed at 0 to 2.
 */
namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    public enum ExtendSyteVexMethods
    {
        ComparisonProfile = 0,
        Circle = 1,
        Average = 2,
    }
}
