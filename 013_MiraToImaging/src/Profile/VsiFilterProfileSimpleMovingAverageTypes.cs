/*
 * Chooses Before (0) or Center (1) for the moving-average window.
 */
namespace MiraTo.Imaging.Profile
{
    public enum VsiFilterProfileSimpleMovingAverageTypes
    {
        Before,
        Center,
    }
}
