/*
 * Splits one height profile into a roughness curve and a waviness curve. Each curve starts as its
 * own copy of the input and may have its regression component removed first. The roughness curve
 * then gets the high-pass filter and the waviness curve the low-pass filter. Both filters use the
 * same cutoff and the slant-scaled X calibration.
 */
namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// <para>断面のうねり曲線とあらさ曲線</para>
	/// <para>(1)回帰成分除去</para>
	/// <para>(2)長波長フィルタリング(Hipass)適用, あらさ曲線</para>
	/// <para>(3)短波長フィルタリング(Lowpass)適用, うねり曲線</para>
	/// </summary>
	public class ProfileRoughnessCurve
	{
		public int[] RoughnessCurve { get; }
		public int[] WavinessCurve { get; }
		public Calibration SectionXCalib { get; }

		public ProfileRoughnessCurve(int[] _iHeightData, Calibration _xyCalib, Calibration _zCalib, double _slantRatio,
			double _roughnessCutoff, bool _enableRegress)
		{
			var sectionData = _iHeightData;
			// The X step per sample is scaled by the slant ratio and keeps its unit, so a slope of
			// 0.5 with a ratio of 2 gives 1.0.
			var sectionCalib = new Calibration(_xyCalib.Slope * _slantRatio, _xyCalib.Unit);

			int[] roughnessData = (int[])sectionData.Clone();
			// (1)回帰成分除去
			if(_enableRegress) ProfileFilter.Regress(roughnessData, _zCalib);
			// (2)長波長フィルタリング(Hipass)適用, あらさ曲線
			ProfileFilter.PassFilter(roughnessData, ProfileFilterType.Hipass, _roughnessCutoff, false, sectionCalib, _zCalib);

			// This is a fresh copy of the unfiltered input, so the low-pass filter never sees the
			// high-pass result.
			int[] wavinessData = (int[])sectionData.Clone();
			// (1)回帰成分除去
			if (_enableRegress) ProfileFilter.Regress(wavinessData, _zCalib);
			// (3)短波長フィルタリング(Lowpass)適用, うねり曲線
			ProfileFilter.PassFilter(wavinessData, ProfileFilterType.Lowpass, _roughnessCutoff, false, sectionCalib, _zCalib);

			RoughnessCurve = roughnessData;
			WavinessCurve = wavinessData;
			SectionXCalib = sectionCalib;
		}
	}
}
