namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 傾き補正: the correction function, evaluated at each point number, is subtracted from the
	/// data (a profile on a tilted line becomes level).
	/// </summary>
	public class CorrectSlope
	{
		/// <summary>補正直線の求め方</summary>
		public enum Mode
		{
			/// <summary>全点の最小二乗直線</summary>
			LVC,
			/// <summary>カーソル区間の最小二乗直線</summary>
			RangeSelect,
			/// <summary>指定点の最小二乗直線</summary>
			Multi,
		}

		public CorrectSlope(double[] data, IFunction function)
		{
			var ret = new double[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				ret[i] = data[i] - function.Calc(i);
			}
			CorrectData = ret;
		}

		/// <summary>補正後のデータ</summary>
		public double[] CorrectData { get; }
	}
}
