/*
 * Chooses serration measurement by Depth, value 0, or by R, value 1.
 */
namespace MiraTo.M3DUI.Profile.Extend.Serration
{
    public enum ExtendSerrationMeasurementMethod
    {
        Depth = 0,
        R = 1,
    }
}
