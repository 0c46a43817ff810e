/*
 * Chooses among Linear, Bicubic and Nearest, numbered 0 to 2.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiTransformAfinType
    {
        Linear,
        Bicubic,
        Nearest,
    }
}
