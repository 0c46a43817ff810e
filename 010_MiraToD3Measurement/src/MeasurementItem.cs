namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 計測項目: a value of one kind (NaN until measured).
	/// </summary>
	public class MeasurementItem
	{
		public MeasurementItem(MeasurementItemType type)
		{
			Type = type;
		}

		/// <summary>項目の種類</summary>
		public MeasurementItemType Type { get; }

		/// <summary>計測値 (未計測は NaN)</summary>
		public double Value { get; set; } = double.NaN;
	}
}
