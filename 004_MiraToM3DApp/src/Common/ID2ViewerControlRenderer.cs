/*
 * Extends the renderer with a way to cancel a suspension held under a given lock object.
 */
namespace MiraTo.M3DApp.Common
{
	public interface ID2ViewerControlRenderer : IViewerControlRenderer
	{
		void CancelSuspend(object lockObj);
	}
}
