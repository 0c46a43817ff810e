/*
 * Sign-valued: Mount is 1, Valley is -1, and Invalid is the default 0.
 */
namespace MiraTo.Imaging.Particle
{
    public enum VsiParticleFeaturesMountOrValley
    {
        Mount = 1,
        Valley = -1,
        Invalid = 0,
    }
}
