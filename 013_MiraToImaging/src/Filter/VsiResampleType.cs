/*
 * Lanczos and Hermite carry explicit values 8 and 11, not 0 and 1.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiResampleType
    {
        Lanczos = 8,
        Hermite = 11,
    }
}
