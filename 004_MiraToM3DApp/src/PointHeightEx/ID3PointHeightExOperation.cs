using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// 拡張点高さ計測の 3D ビューア操作
	/// </summary>
	internal interface ID3PointHeightExOperation : ID3ViewerControlOperation
	{
	}
}
