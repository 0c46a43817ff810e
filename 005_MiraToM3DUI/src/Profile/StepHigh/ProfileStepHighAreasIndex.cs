/*
 * Chooses two or three step height areas; each value equals the count minus two.
 */
namespace MiraTo.M3DUI.Profile.StepHigh
{
    public enum ProfileStepHighAreasIndex
    {
        Areas2 = 0,
        Areas3 = 1,
    }
}
