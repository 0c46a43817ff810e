/*
 * Chooses High (0) or Low (1) for bit operations.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterBitsOperationType
    {
        High,
        Low,
    }
}
