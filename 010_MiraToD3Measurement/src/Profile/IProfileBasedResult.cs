namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面計測結果から求めた計測結果
	/// </summary>
	public interface IProfileBasedResult
	{
		/// <summary>元の断面計測結果</summary>
		ProfileResult SourceProfile { get; }
	}
}
