/*
 * Provides a 3D model type for relative-point results that reuses the base drawer's result
 * filtering and drawing settings and fits wherever an ID3Model is expected.
 */
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	class D3RelativePointResultDrawer : RelativePointResultDrawer , D3Viewer.Core.D3Model.ID3Model
	{
		public D3RelativePointResultDrawer(IRenderer renderer, D3ViewerData data, ResultCollection results)
			: base(results)
		{

		}

		#region D3Viewer.Core.D3Model.ID3Model メンバ

		public void Dispose()
		{
		}

		public void Render()
		{
		}

		#endregion
	}
}
