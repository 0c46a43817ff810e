/*
 * Supplies load parameters for readers that load in one step. Both stages of the two-stage path
 * return null, and the one-step parameter carries only the 2D image size and the 3D texture image
 * size, leaving the load setting and application setting unused.
 */
using System.Drawing;

using MiraTo.D3Viewer.Core;

using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.FileIO
{
    public class FileLoadParameterFactory : IFileLoadParameterFactory
    {
        #region IFileLoadParameterFactory メンバ

        public ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting fileLoadSetting)
        {
            return null;
        }

        public ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData, IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            return null;
        }

        public IFileLoadParameter CreateFileLoadParameter(IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            FileLoadParameter param = new FileLoadParameter();
            IFileLoadParameter wrapper = param;
            // Both sizes are written through the IFileLoadParameter reference to the same object
            // that is returned.
            wrapper.D2ImageSize = d2ImageSize;
            wrapper.D3TextureImageSize = d3TextureImageSize;

            return param;
        }

        #endregion
    }
}
