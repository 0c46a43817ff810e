using System;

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
			int n = data.Length;
			if (n < 2)
			{
				return;
			}
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			for (int i = 0; i < n; i++)
			{
				double y = zCalib.GetCalibValue(data[i]);
				sx += i;
				sy += y;
				sxx += (double)i * i;
				sxy += i * y;
			}
			double slope = (n * sxy - sx * sy) / (n * sxx - sx * sx);
			double intercept = (sy - slope * sx) / n;
			for (int i = 0; i < n; i++)
			{
				data[i] = zCalib.CalcOriginalValue(zCalib.GetCalibValue(data[i]) - (slope * i + intercept));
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
			int n = data.Length;
			double pitch = Calibration.Convert(sectionCalib.Slope, sectionCalib.Unit, CalibrationUnit.nm);
			if (n == 0 || !(cutoff > 0) || !(pitch > 0))
			{
				return;
			}
			// The weights are taken out to one cutoff length each side (beyond it they are < 1e-5).
			int half = (int)Math.Ceiling(cutoff / pitch);
			var weight = new double[half + 1];
			for (int k = 0; k <= half; k++)
			{
				double t = k * pitch / (Alpha * cutoff);
				weight[k] = Math.Exp(-Math.PI * t * t);
			}

			var height = new double[n];
			for (int i = 0; i < n; i++)
			{
				height[i] = zCalib.GetCalibValue(data[i]);
			}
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
					sum += w * height[j];
					wsum += w;
				}
				double mean = sum / wsum;
				double value = type == ProfileFilterType.Lowpass ? mean : height[i] - mean;
				data[i] = zCalib.CalcOriginalValue(value);
			}
		}
	}
}
