/*
 * Reports the radius of a circle figure. The constructor gives the circle the line's section data,
 * watches its ValueChanged and recomputes the Radius item on each change. The radius segment marks
 * where the label goes.
 */
using System.Collections.Generic;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Circle
{
	/// <summary>
	/// 円 (半径) 計測結果: the radius of the circle figure, shown by the radius segment.
	/// </summary>
	public abstract class SimpleProfileCircleResult : SimpleProfileResult
	{
		protected SimpleProfileCircleResult(SimpleProfileLine profileLine, ISimpleProfileCircle circle, SimpleProfileRadiusSegment measurementRadiusSegment,
			ISimpleProfileFigure[] tool, ISimpleProfileFigure[] figures) : base(profileLine)
		{
			Circle = circle;
			MeasurementRadiusSegment = measurementRadiusSegment;
			Radius = new MeasurementItem(MeasurementItemType.ProfileCircleRadius);
			Items = new[] { Radius };
			// Union both joins and removes duplicates, so a segment or circle already in the given
			// arrays is listed only once.
			Tool = tool.Union(new ISimpleProfileFigure[] { measurementRadiusSegment }).ToArray();
			Figures = figures.Union(new ISimpleProfileFigure[] { circle, measurementRadiusSegment }).ToArray();
			MeasurementFigures = new ISimpleProfileFigure[] { measurementRadiusSegment };

			// The circle gets the section data before the first UpdateValue, so the first radius
			// is taken on this line's profile.
			circle.SetSectionData(ProfileLine.SectionDataNm);
			circle.ValueChanged += Circle_ValueChanged;
			UpdateValue();
		}

		/// <summary>半径</summary>
		public MeasurementItem Radius { get; }

		/// <summary>円の図形</summary>
		public ISimpleProfileCircle Circle { get; }

		/// <summary>半径を示す線分</summary>
		public SimpleProfileRadiusSegment MeasurementRadiusSegment { get; }

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; }

		public override ISimpleProfileFigure[] Tool { get; }

		public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			// Only Radius has a label position, at the radius segment's measurement point.
			return measurementItem == Radius ? MeasurementRadiusSegment.MeasurementPoint : PointD.NaN;
		}

		public override void Dispose()
		{
			Circle.ValueChanged -= Circle_ValueChanged;
		}

		private void UpdateValue()
		{
			var c = Circle.Circle;
			// An empty circle gives NaN instead of its Radius value.
			Radius.Value = c.IsEmpty ? double.NaN : c.Radius;
		}

		private void Circle_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			UpdateValue();
		}
	}
}
