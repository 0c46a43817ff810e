/*
 * Bundles the 2D image and 3D texture creation parameters that ID3FileData.CreateD3ViewerData
 * receives.
 */
namespace MiraTo.D3Viewer.Core
{
    /// <summary>赤外ビューアで使用する3Dファイル引数</summary>
    /// <see cref="MiraTo.D3Viewer.Core.PluginParameters.D3ViewerDataCreateParameter"/>
    public interface ID3ViewerDataCreateParameter
    {
        D2ImageCreateParameter D2ImageCreateParam { get; }
        D3TextureImageCreateParameter D3TextureImageCreateParam { get; }
    }
}
