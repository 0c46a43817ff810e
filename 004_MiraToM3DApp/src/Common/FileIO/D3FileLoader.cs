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
        /// ファイルを読み込む: the load parameter comes from the factory the creator picks for the
        /// file type, the reader from the file type. Null when no parameter is made (a cancelled
        /// setting) or the reader gives no data.
        /// </summary>
        public static D3ViewerData Load(string fileName, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            IFileLoadParameterFactory factory = parameterFactoryCreator.Create(fileName);
            IFileLoadParameter parameter = factory.CreateFileLoadParameter(AppProperties.M3DConfig.FileLoadSetting, appSetting, d2ImageSize, d3TextureImageSize);
            if (parameter == null)
            {
                return null;
            }
            return FilePersisterFactory.GetInstance(fileName).Load(fileName, parameter);
        }
    }
}
