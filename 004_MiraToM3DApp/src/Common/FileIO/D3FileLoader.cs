using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;

using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.FileIO
{
    /// <summary>
    /// ファイルを読み込むクラス
    /// </summary>
    public static class D3FileLoader
    {
        /// <summary>
        /// FileLoadParameterFactoryCreatorを取得する
        /// </summary>
        public static IFileLoadParameterFactoryCreator ParameterFactoryCreator { get { return D3FileLoader.parameterFactoryCreator; } }

        /// <summary>
        /// FileLoadParameterFactoryを生成するFileLoadParameterFactoryCreatorを設定する
        /// </summary>
        public static void SetFileLoadParameterFactorCreator(IFileLoadParameterFactoryCreator parameterFactoryCreator)
        {
            // Null is rejected so that the shared creator stays usable by every caller.
            if (parameterFactoryCreator == null)
            {
                throw new ArgumentNullException();
            }
            D3FileLoader.parameterFactoryCreator = parameterFactoryCreator;
        }
        /// <summary>
        /// Starts with a default creator, so ParameterFactoryCreator is never null: the setter
        /// refuses null.
        /// </summary>
        static IFileLoadParameterFactoryCreator parameterFactoryCreator = new FileLoadParameterFactoryCreator();

        /// <summary>
        /// ファイルを読み込む: the factory the creator picks for the file type gives the load
        /// parameters. A reader that loads file data first (CSV, BIN, ZRP) is driven in two stages,
        /// so the conditions can be asked with the file's data at hand; other readers load at once.
        /// Null when a condition is cancelled (no parameter) or the reader gives no data.
        /// </summary>
        public static D3ViewerData Load(string fileName, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            IFileLoadSetting fileLoadSetting = AppProperties.M3DConfig.FileLoadSetting;
            IFileLoadParameterFactory factory = parameterFactoryCreator.Create(fileName);
            IFilePersister persister = FilePersisterFactory.GetInstance(fileName);

            ID3FileDataPersister fileDataPersister = persister as ID3FileDataPersister;
            if (fileDataPersister != null)
            {
                ID3FileData fileData = fileDataPersister.LoadD3FileData(fileName, factory.CreateD3FileDataLoadParameter(fileLoadSetting));
                if (fileData == null)
                {
                    return null;
                }
                ID3ViewerDataCreateParameter createParameter = factory.CreateD3ViewerDataCreateParameter(fileData, fileLoadSetting, appSetting, d2ImageSize, d3TextureImageSize);
                if (createParameter == null)
                {
                    return null;
                }
                return fileData.CreateD3ViewerData(createParameter);
            }

            IFileLoadParameter parameter = factory.CreateFileLoadParameter(fileLoadSetting, appSetting, d2ImageSize, d3TextureImageSize);
            if (parameter == null)
            {
                return null;
            }
            return persister.Load(fileName, parameter);
        }
    }
}
