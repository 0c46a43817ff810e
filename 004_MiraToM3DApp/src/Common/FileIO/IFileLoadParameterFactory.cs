/*
 * Builds the three parameter objects used for file loading; each takes the file-load setting, and
 * two also take the application setting, the 2D image size and the 3D texture size.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;


namespace MiraTo.M3DApp.Common.FileIO
{
	public interface IFileLoadParameterFactory
	{
		IFileLoadParameter CreateFileLoadParameter(
			IFileLoadSetting fileLoadSetting,
			ApplicationSetting appSetting,
			System.Drawing.Size d2ImageSize,
			int d3TextureImageSize
		);
		/// <summary>
		/// Unlike the other two factory methods, this one also takes an ID3FileData as its first
		/// argument.
		/// </summary>
		ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData,
			IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting,
			System.Drawing.Size d2ImageSize, int d3TextureImageSize);
		ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting fileLoadSetting);
	}
}
