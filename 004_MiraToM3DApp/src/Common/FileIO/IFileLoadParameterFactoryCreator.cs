/*
 * Returns a file-load parameter factory for a given file name.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    public interface IFileLoadParameterFactoryCreator
    {
        IFileLoadParameterFactory Create(string fileName);
    }
}
