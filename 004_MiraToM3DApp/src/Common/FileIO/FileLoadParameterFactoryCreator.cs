/*
 * Chooses the parameter factory for a file from its type, found from the file name. Any CSV format
 * is checked first, then ZRP or ZON, then BIN, and every other type gets the generic
 * FileLoadParameterFactory.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    using MiraTo.D3Viewer.Core;

    public class FileLoadParameterFactoryCreator : IFileLoadParameterFactoryCreator
    {
        public IFileLoadParameterFactory Create(string fileName)
        {
            var fileType = D3FileType.GetByFileName(fileName);

            if (fileType.IsCsvFormat)
            {
                return new CsvFileLoadParameterFactory();
            }
            else if (fileType.Equals(D3FileType.Zrp) ||
                     fileType.Equals(D3FileType.Zon))
            {
                return new ZrpFileLoadParameterFactory();
            }
            else if (fileType.Equals(D3FileType.Bin))
            {
                return new BinFileLoadParameterFactory();
            }
            else
            {
                return new FileLoadParameterFactory();
            }
        }
    }
}
