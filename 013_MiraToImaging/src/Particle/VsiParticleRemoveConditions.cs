/*
 * Chooses And (0) or Or (1) for combining removal conditions.
 */
namespace MiraTo.Imaging.Particle
{
    public enum VsiParticleRemoveConditions
    {
        And,
        Or,
    }
}
