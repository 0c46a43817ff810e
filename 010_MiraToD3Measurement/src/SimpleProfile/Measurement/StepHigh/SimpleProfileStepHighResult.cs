using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh
{
	/// <summary>
	/// 段差計測結果. The base is the mean height of the base sections: one section gives a level
	/// base, two or more give the least-squares line through their centers and mean heights.
	/// The step height is the measured height minus the base at the measurement segment's X
	/// (negative for a recess); the segment runs from the base (Y1) to the measured height (Y2)
	/// and keeps to the measured position nearest its X.
	/// </summary>
	public abstract class SimpleProfileStepHighResult : SimpleProfileResult
	{
		private readonly ISimpleProfileFigure[] watched;

		protected SimpleProfileStepHighResult(SimpleProfileLine profileLine, SimpleProfileSectionAverageHeight[] baseSections,
			ISimpleProfileFigure measurementHigh, SimpleProfileVerticalSegment measurementSegment,
			ISimpleProfileFigure[] tool, ISimpleProfileFigure[] figures) : base(profileLine)
		{
			BaseSections = baseSections;
			MeasurementHigh = measurementHigh;
			MeasurementSegment = measurementSegment;
			StepHigh = new MeasurementItem(MeasurementItemType.ProfileStepHigh);
			Items = new[] { StepHigh };

			var toolCol = new List<ISimpleProfileFigure>(tool);
			var figuresCol = new List<ISimpleProfileFigure>(figures);
			foreach (var s in baseSections)
			{
				toolCol.Add(s.Section.Line1);
				toolCol.Add(s.Section.Line2);
				figuresCol.Add(s.Section.Line1);
				figuresCol.Add(s.Section.Line2);
				figuresCol.Add(s.AverageHeight);
			}
			figuresCol.Add(measurementSegment);
			Tool = toolCol.Distinct().ToArray();
			Figures = figuresCol.Distinct().ToArray();
			MeasurementFigures = new ISimpleProfileFigure[] { measurementSegment };

			var sectionData = ProfileLine.SectionDataNm;
			foreach (var s in baseSections)
			{
				s.SetSectionData(sectionData);
			}
			measurementHigh.SetSectionData(sectionData);
			measurementSegment.SetSectionData(sectionData);

			watched = baseSections.Cast<ISimpleProfileFigure>().Concat(new[] { measurementHigh }).ToArray();
			foreach (var f in watched)
			{
				f.ValueChanged += Figure_ValueChanged;
			}
			UpdateValue();
		}

		/// <summary>段差</summary>
		public MeasurementItem StepHigh { get; }

		/// <summary>基準区間</summary>
		public SimpleProfileSectionAverageHeight[] BaseSections { get; }

		/// <summary>測定側の図形</summary>
		public ISimpleProfileFigure MeasurementHigh { get; }

		/// <summary>段差を示す線分</summary>
		public SimpleProfileVerticalSegment MeasurementSegment { get; }

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; }

		public override ISimpleProfileFigure[] Tool { get; }

		public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			if (measurementItem == StepHigh)
			{
				return new PointD(MeasurementSegment.X, (MeasurementSegment.Y1 + MeasurementSegment.Y2) / 2);
			}
			return PointD.NaN;
		}

		public override void Dispose()
		{
			foreach (var f in watched)
			{
				f.ValueChanged -= Figure_ValueChanged;
			}
		}

		/// <summary>測定側の高さ</summary>
		protected abstract double GetMeasurementHigh();

		/// <summary>x に最も近い測定側の位置</summary>
		protected abstract double GetNearMeasPosX(double x);

		/// <summary>基準の高さ (位置 x で)</summary>
		protected double GetBaseHeight(double x)
		{
			var cx = BaseSections.Select(s => (s.Section.StartXNear + s.Section.EndXNear) / 2).ToArray();
			var cy = BaseSections.Select(s => s.Y).ToArray();
			if (cx.Length == 1 || cx.Max() == cx.Min())
			{
				return cy.Average();
			}
			double mx = cx.Average(), my = cy.Average();
			double sxy = 0, sxx = 0;
			for (int i = 0; i < cx.Length; i++)
			{
				sxy += (cx[i] - mx) * (cy[i] - my);
				sxx += (cx[i] - mx) * (cx[i] - mx);
			}
			return my + sxy / sxx * (x - mx);
		}

		private void UpdateValue()
		{
			double x = GetNearMeasPosX(MeasurementSegment.X);
			double baseHeight = GetBaseHeight(x);
			double high = GetMeasurementHigh();
			MeasurementSegment.X = x;
			MeasurementSegment.Y1 = baseHeight;
			MeasurementSegment.Y2 = high;
			StepHigh.Value = high - baseHeight;
		}

		private void Figure_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			UpdateValue();
		}
	}
}
