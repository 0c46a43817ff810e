/*
 * Lists the method choices Vsi and valve, fixed at values 0 and 1.
 */
namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    public enum ExtendValnoTecMethods
    {
        Vsi = 0,
        valve = 1,
    }
}
