namespace MiraTo.D3Measurement.Profile
{
	/// <summary>断面フィルタの種類</summary>
	public enum ProfileFilterType
	{
		/// <summary>長波長を除く (あらさ曲線)</summary>
		Hipass,
		/// <summary>短波長を除く (うねり曲線)</summary>
		Lowpass,
	}
}
