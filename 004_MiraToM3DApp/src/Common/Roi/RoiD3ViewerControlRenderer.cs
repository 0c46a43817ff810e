using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Roi
{
	/// <summary>
	/// 3D renderer that repaints the ROI texture before each render, so ROI changes show in the
	/// next frame.
	/// </summary>
	public class RoiD3ViewerControlRenderer : D3ViewerControlRenderer
	{
		private RoiTexturePlugin texturePlugin;

		public RoiD3ViewerControlRenderer(D3ViewerControl d3Control, RoiTexturePlugin texturePlugin)
			: base(d3Control)
		{
			this.texturePlugin = texturePlugin;
		}

		protected override void InvokeRender()
		{
			this.texturePlugin.Update();
			base.InvokeRender();
		}
	}
}
