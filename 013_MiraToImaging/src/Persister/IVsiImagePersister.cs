/*
 * Loads and saves images by file name, with a format-dependent data object passed to both calls.
 * Load returns the image, while Save takes it as an argument.
 */
namespace MiraTo.Imaging.Persister
{
    public interface IVsiImagePersister
    {
        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        IVsiImage Load(
            string fileName,
            IFormatDependentData dependentData);

        void Save(
            string fileName,
            IVsiImage image,
            IFormatDependentData dependentData);
    }
}
