/*
 * Chooses BaseLevel (0) or Threshold (1), with Invalid set to -1.
 */
namespace MiraTo.Imaging.Particle
{
    public enum VsiBaseOfHeights
    {
        Invalid = -1,
        BaseLevel,
        Threshold,
    }
}
