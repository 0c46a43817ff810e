/*
 * Lists the measurement modes available for a 3D document.
 */
namespace MiraTo.M3DApp {
	public enum D3MeasurementMode {
		Browse,
		Profile,
		PointHeight,
		Geometry,
		AreaHeight,
		Circle,
		LineIntersection,
		RelativePoint,
		SurfaceRoughness,
	}
}
