/*
 * Lists the ways a 3D measurement document can be displayed.
 */
namespace MiraTo.M3DApp {
	public enum D3MeasurementDocumentDisplayMethod {
		Texture,
		Surface,
		WireFrame,
	}
}
