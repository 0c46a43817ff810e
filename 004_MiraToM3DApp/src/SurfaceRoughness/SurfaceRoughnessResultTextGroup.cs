using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SurfaceRoughness
{
	/// <summary>
	/// Text group for surface-roughness results (3D flags or 2D labels, by T).
	/// </summary>
	internal class SurfaceRoughnessResultTextGroup<T> : MeasurementResultTextGroup<T, SurfaceRoughnessResult>
		where T : IMeasurementResultText, new()
	{
	}
}
