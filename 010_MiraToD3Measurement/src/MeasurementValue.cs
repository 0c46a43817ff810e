namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 単位付きの計測値
	/// </summary>
	public struct MeasurementValue
	{
		/// <summary>値なし (NaN, 単位なし)</summary>
		public static readonly MeasurementValue Empty = new MeasurementValue(double.NaN, null);

		public MeasurementValue(double value) : this(value, null)
		{
		}

		public MeasurementValue(double value, string unit)
		{
			Value = value;
			Unit = unit;
		}

		/// <summary>値</summary>
		public double Value { get; set; }

		/// <summary>単位文字列</summary>
		public string Unit { get; set; }

		/// <summary>値が無い (NaN) とき true</summary>
		public bool IsEmpty => double.IsNaN(Value);
	}
}
