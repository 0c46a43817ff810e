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
