using System;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Roughness
{
	/// <summary>
	/// 断面線全体のあらさ計測結果. The least-squares line is removed, then a Gaussian filter splits
	/// the profile into the waviness (long waves) and the roughness (the rest). The cutoff is
	/// Cutoff [μm], or, when CutoffRatio is set, that fraction of the line length. Ra, Rz and
	/// RzJIS are taken from the roughness curve; the line's new section data are measured again.
	/// </summary>
	public class SimpleProfileRoughnessResult : SimpleProfileResult
	{
		private double cutoff;
		private double cutoffRatio;

		/// <param name="profileLine">断面線</param>
		/// <param name="cutoff">カットオフ波長 [μm] (比で決めるときは NaN)</param>
		/// <param name="cutoffRatio">線の長さに対するカットオフの比 (使わないときは NaN)</param>
		public SimpleProfileRoughnessResult(SimpleProfileLine profileLine, double cutoff, double cutoffRatio) : base(profileLine)
		{
			this.cutoff = cutoff;
			this.cutoffRatio = cutoffRatio;
			Items = new[] { Ra, Rz, RzJis, CutoffItem };
			Figures = new ISimpleProfileFigure[] { RoughnessCurve, WavinessCurve };
			ProfileLine.SectionDataNmChanged += ProfileLine_SectionDataNmChanged;
			UpdateValue();
		}

		public MeasurementItem Ra { get; } = new MeasurementItem(MeasurementItemType.ProfileRoughnessRa);

		public MeasurementItem Rz { get; } = new MeasurementItem(MeasurementItemType.ProfileRoughnessRz);

		public MeasurementItem RzJis { get; } = new MeasurementItem(MeasurementItemType.ProfileRoughnessRzjis);

		/// <summary>使ったカットオフ波長 (nm)</summary>
		public MeasurementItem CutoffItem { get; } = new MeasurementItem(MeasurementItemType.ProfileRoughnessCutoff);

		public SimpleProfileRoughnessCurve RoughnessCurve { get; } = new SimpleProfileRoughnessCurve();

		public SimpleProfileWavinessCurve WavinessCurve { get; } = new SimpleProfileWavinessCurve();

		/// <summary>カットオフ波長 [μm]. 設定すると計測し直す.</summary>
		public double Cutoff
		{
			get { return cutoff; }
			set
			{
				cutoff = value;
				UpdateValue();
			}
		}

		/// <summary>線の長さに対するカットオフの比 (NaN なら Cutoff を使う). 設定すると計測し直す.</summary>
		public double CutoffRatio
		{
			get { return cutoffRatio; }
			set
			{
				cutoffRatio = value;
				UpdateValue();
			}
		}

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; } = new ISimpleProfileFigure[0];

		public override ISimpleProfileFigure[] Tool { get; } = new ISimpleProfileFigure[0];

		public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

		/// <summary>ラベルはグラフに置くので、図形上の位置は無い</summary>
		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			return PointD.NaN;
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfileRoughnessResult(profileLine, cutoff, cutoffRatio);
		}

		public override void Dispose()
		{
			ProfileLine.SectionDataNmChanged -= ProfileLine_SectionDataNmChanged;
		}

		private void UpdateValue()
		{
			var sd = ProfileLine.SectionDataNm;
			if (sd == null || sd.Count < 2)
			{
				return;
			}
			double length = sd.XArray[sd.Count - 1] - sd.XArray[0];
			double lambda = double.IsNaN(cutoffRatio) ? Calibration.Convert(cutoff, CalibrationUnit.um, CalibrationUnit.nm) : cutoffRatio * Math.Abs(length);
			double pitch = Math.Abs(length) / (sd.Count - 1);

			var levelled = ProfileFilter.Regress(sd.YArray);
			var roughness = ProfileFilter.PassFilter(levelled, ProfileFilterType.Hipass, lambda, false, pitch);
			var waviness = ProfileFilter.PassFilter(levelled, ProfileFilterType.Lowpass, lambda, false, pitch);
			RoughnessCurve.SetValues((double[])sd.XArray.Clone(), roughness);
			WavinessCurve.SetValues((double[])sd.XArray.Clone(), waviness);

			CutoffItem.Value = lambda;
			Ra.Value = roughness.Average(v => Math.Abs(v));
			Rz.Value = roughness.Max() - roughness.Min();
			RzJis.Value = ProfileFilter.GetTenPointHeight(roughness);
		}


		private void ProfileLine_SectionDataNmChanged(object sender, EventArgs e)
		{
			UpdateValue();
		}
	}
}
