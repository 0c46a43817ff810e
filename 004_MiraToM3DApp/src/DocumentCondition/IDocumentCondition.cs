/*
 * Holds only the display mode of the document form, which can be read and set.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.DocumentCondition
{
	public interface IDocumentCondition
	{
		D3DocumentFormMode DisplayMode { get; set; }
	}
}
