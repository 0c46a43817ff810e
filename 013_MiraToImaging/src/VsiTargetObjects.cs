/*
 * Bright is 0 and Dark is 1, and Count is 2, the number of kinds.
 */
namespace MiraTo.Imaging
{
    public enum VsiTargetObjects
    {
        Bright,
        Dark,
        Count,
    }
}
