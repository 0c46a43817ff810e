/*
 * Callback that receives the extractor, a found particle and its mask image, and returns a bool to
 * the extractor.
 */
namespace MiraTo.Imaging.Particle
{
    public interface IExtractParticleHandler
    {
        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        bool Extracted(ExtractParticle sender, Particle particle, VsiImageData maskImage);
    }
}
