/*
 * Lists the circle method choices Points3 and Sections3, fixed at 0 and 1.
 */
namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    public enum ExtendSyteVexCircleMethods
    {
        Points3 = 0,
        Sections3 = 1,
    }
}
