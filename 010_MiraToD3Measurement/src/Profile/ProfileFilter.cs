using System;
using System.Linq;

namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面データのフィルタ. The data are raw heights; each job works on the heights calibrated by
	/// zCalib and writes the result back as raw heights (rounded).
	/// </summary>
	public static class ProfileFilter
	{
		/// <summary>Gaussian filter constant α = √(ln2 / π): 50 % transmission at the cutoff.</summary>
		private static readonly double Alpha = Math.Sqrt(Math.Log(2) / Math.PI);

		/// <summary>
		/// 回帰成分除去: the least-squares line over the point numbers is subtracted, so the
		/// calibrated heights are left level around height 0.
		/// </summary>
		public static void Regress(int[] data, Calibration zCalib)
		{
			var heights = Regress(data.Select(v => zCalib.GetCalibValue(v)).ToArray());
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = zCalib.CalcOriginalValue(heights[i]);
			}
		}

		/// <summary>
		/// Gaussian 位相補償フィルタ. Lowpass keeps the waviness (wavelengths longer than the cutoff),
		/// Hipass the roughness (the data minus the waviness).
		/// </summary>
		/// <param name="data">生の高さ (上書きされる)</param>
		/// <param name="type">フィルタの種類</param>
		/// <param name="cutoff">カットオフ波長 [nm]</param>
		/// <param name="periodic">true なら両端をつないだ周期データとして扱う. false なら端では
		/// データのある範囲の重みで正規化する.</param>
		/// <param name="sectionCalib">1 点あたりの横方向の長さ</param>
		/// <param name="zCalib">高さのキャリブレーション</param>
		public static void PassFilter(int[] data, ProfileFilterType type, double cutoff, bool periodic, Calibration sectionCalib, Calibration zCalib)
		{
			double pitch = Calibration.Convert(sectionCalib.Slope, sectionCalib.Unit, CalibrationUnit.nm);
			var heights = PassFilter(data.Select(v => zCalib.GetCalibValue(v)).ToArray(), type, cutoff, periodic, pitch);
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = zCalib.CalcOriginalValue(heights[i]);
			}
		}

		/// <summary>最小二乗直線 (点番号に対する) を引いた高さ</summary>
		internal static double[] Regress(double[] heights)
		{
			int n = heights.Length;
			if (n < 2)
			{
				return (double[])heights.Clone();
			}
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			for (int i = 0; i < n; i++)
			{
				sx += i;
				sy += heights[i];
				sxx += (double)i * i;
				sxy += i * heights[i];
			}
			double slope = (n * sxy - sx * sy) / (n * sxx - sx * sx);
			double intercept = (sy - slope * sx) / n;
			return heights.Select((h, i) => h - (slope * i + intercept)).ToArray();
		}

		/// <summary>
		/// Gaussian フィルタを掛けた高さ. pitch は 1 点あたりの長さ [nm]. A cutoff or pitch that is not
		/// positive leaves the heights as they are.
		/// </summary>
		internal static double[] PassFilter(double[] heights, ProfileFilterType type, double cutoff, bool periodic, double pitch)
		{
			int n = heights.Length;
			if (n == 0 || !(cutoff > 0) || !(pitch > 0))
			{
				return (double[])heights.Clone();
			}
			// The weights are taken out to one cutoff length each side (beyond it they are < 1e-5).
			int half = (int)Math.Ceiling(cutoff / pitch);
			var weight = new double[half + 1];
			for (int k = 0; k <= half; k++)
			{
				double t = k * pitch / (Alpha * cutoff);
				weight[k] = Math.Exp(-Math.PI * t * t);
			}

			var ret = new double[n];
			for (int i = 0; i < n; i++)
			{
				double sum = 0, wsum = 0;
				for (int k = -half; k <= half; k++)
				{
					int j = i + k;
					if (j < 0 || j >= n)
					{
						if (!periodic)
						{
							continue;
						}
						j = ((j % n) + n) % n;
					}
					double w = weight[Math.Abs(k)];
					sum += w * heights[j];
					wsum += w;
				}
				double mean = sum / wsum;
				ret[i] = type == ProfileFilterType.Lowpass ? mean : heights[i] - mean;
			}
			return ret;
		}

		/// <summary>
		/// 十点平均あらさ: mean of the five highest peaks minus mean of the five deepest valleys
		/// (local extremes; fewer are used if there are fewer, NaN if there are none).
		/// </summary>
		internal static double GetTenPointHeight(double[] r)
		{
			var peaks = new System.Collections.Generic.List<double>();
			var valleys = new System.Collections.Generic.List<double>();
			for (int i = 1; i < r.Length - 1; i++)
			{
				if (r[i] > r[i - 1] && r[i] >= r[i + 1]) peaks.Add(r[i]);
				if (r[i] < r[i - 1] && r[i] <= r[i + 1]) valleys.Add(r[i]);
			}
			if (peaks.Count == 0 || valleys.Count == 0)
			{
				return double.NaN;
			}
			return peaks.OrderByDescending(v => v).Take(5).Average() - valleys.OrderBy(v => v).Take(5).Average();
		}
	}
}
