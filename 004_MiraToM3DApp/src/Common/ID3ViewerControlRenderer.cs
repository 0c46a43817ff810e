namespace MiraTo.M3DApp.Common
{
	/// <summary>
	/// 3D表示の描画を行うレンダラー (描画の保留と再開)
	/// </summary>
	public interface ID3ViewerControlRenderer : IViewerControlRenderer
	{
	}
}
