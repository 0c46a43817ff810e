using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// 3D renderer that repaints the area texture before each render, so area changes show in the
	/// next frame.
	/// </summary>
	public class AreaD3ViewerControlRenderer : D3ViewerControlRenderer
	{
		private readonly AreaTexturePlugin texturePlugin;

		public AreaD3ViewerControlRenderer(D3ViewerControl d3Control, AreaTexturePlugin texturePlugin)
			: base(d3Control)
		{
			this.texturePlugin = texturePlugin;
		}

		protected override void InvokeRender()
		{
			texturePlugin.Update();
			base.InvokeRender();
		}
	}
}
