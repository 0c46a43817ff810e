namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 計測項目の種類. Lengths are held in nm, areas in nm², volumes in nm³ and angles in radians.
	/// </summary>
	public enum MeasurementItemType
	{
		X,
		Y,
		Height,
		HeightMax,
		HeightMin,
		GeometryArea,
		GeometrySurfaceArea,
		GeometryVolume,
		GeometryCenterX,
		GeometryCenterY,
		ProfileWidth,
		ProfileStepHigh,
		ProfileMaxMinHeight,
		ProfileAngle,
		ProfileCircleRadius,
		ProfileComparisonUpperArea,
		ProfileComparisonLowerArea,
		ProfileRoughnessRa,
		ProfileRoughnessRz,
		ProfileRoughnessRzjis,
		ProfileRoughnessCutoff,
		SurfaceRoughnessSq,
		SurfaceRoughnessSsk,
		SurfaceRoughnessSku,
		SurfaceRoughnessSp,
		SurfaceRoughnessSv,
		SurfaceRoughnessSz,
		SurfaceRoughnessSa,
		SurfaceRoughnessSFilter,
		SurfaceRoughnessLFilter,
	}
}
