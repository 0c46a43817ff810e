/*
 * Three ways of dealing with lost data, numbered 0 to 2.
 */
namespace MiraTo.Imaging
{
    public enum VsiLostDataDealings
    {
        Correction,
        LowLevel,
        Optional,
    }
}
