/*
 * Creates an ID3PreviewForm.
 */
using MiraTo.M3DUI;


namespace MiraTo.M3DApp.Edit
{
	public interface IPreviewFormFactory
	{
		ID3PreviewForm Create();
	}
}
