namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// あらさ曲線 (簡易プロファイル)
	/// </summary>
	public class SimpleProfileRoughnessCurve : SimpleProfileCurve
	{
	}

	/// <summary>
	/// うねり曲線 (簡易プロファイル)
	/// </summary>
	public class SimpleProfileWavinessCurve : SimpleProfileCurve
	{
	}
}

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 比較の基準曲線 (登録した断面)
	/// </summary>
	public class SimpleProfileComparisonBaseCurve : SimpleProfileCurve
	{
	}
}
