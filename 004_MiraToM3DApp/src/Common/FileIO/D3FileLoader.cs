using System;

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
    }
}
