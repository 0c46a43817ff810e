/*
 * Chooses Above (0) or Below (1) with respect to a threshold.
 */
namespace MiraTo.Imaging.Particle
{
    public enum VsiParticleRemoveThresholdConditions
    {
        Above,
        Below,
    }
}
