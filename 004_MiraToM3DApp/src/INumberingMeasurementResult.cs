namespace MiraTo.M3DApp
{
	/// <summary>
	/// 計測番号を付ける計測結果。ResultCollection が追加時に型ごとの番号を付ける。
	/// </summary>
	public interface INumberingMeasurementResult
	{
		/// <summary>
		/// 計測番号 (番号が無いときは null)
		/// </summary>
		string Number { get; set; }
	}
}
