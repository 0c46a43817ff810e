/*
 * A transfer packet that loads 3D viewer data for a given 2D image size and texture size.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Transfer
{
	internal interface ID3DataTransferPaket : ITransferPacket
	{
		D3ViewerData LoadData(Size d2ImageSize, int d3TextureImageSize);
	}
}
