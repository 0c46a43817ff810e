/*
 * Sizes start at 1, so Size9_9 is 4, and Invalid is -1.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterSize
    {
        Invalid = -1,
        Size3_3 = 1,
        Size5_5,
        Size7_7,
        Size9_9,
    }
}
