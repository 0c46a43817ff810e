/*
 * Horizontal is 1 and Vertical is 2, so zero names no member.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterMirrorType
    {
        Horizontal = 1,
        Vertical,
    }
}
