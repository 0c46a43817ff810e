/*
 * Keeps a width measurement on a simple profile line: the horizontal distance between two vertical
 * lines, shown by a segment stretched from one line's X to the other's at the segment's own Y. The
 * constructor gives all three figures the line's nm section data, subscribes to both vertical
 * lines so any change recomputes the segment ends and the width, and computes once right away.
 * Dispose removes those two subscriptions.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Width
{
	/// <summary>
	/// 2 本の縦線の間の幅: the middle segment spans the two lines at its own height.
	/// </summary>
	public class SimpleProfileWidthResult : SimpleProfileResult
	{
		public SimpleProfileWidthResult(SimpleProfileLine profileLine, ISimpleProfileVerticalLine startLine, ISimpleProfileVerticalLine endLine, SimpleProfileHorizontalSegment measurementSegment)
			: base(profileLine)
		{
			StartLine = startLine;
			EndLine = endLine;
			MeasurementSegment = measurementSegment;
			Items = new[] { Width };
			Tool = new ISimpleProfileFigure[] { startLine, endLine, measurementSegment };
			Figures = new ISimpleProfileFigure[] { startLine, endLine, measurementSegment };
			MeasurementFigures = new ISimpleProfileFigure[] { measurementSegment };

			startLine.SetSectionData(ProfileLine.SectionDataNm);
			endLine.SetSectionData(ProfileLine.SectionDataNm);
			measurementSegment.SetSectionData(ProfileLine.SectionDataNm);
			// Only the vertical lines are watched; a change to the segment alone does not
			// recompute, and its X ends are reset from the lines on the next update.
			startLine.ValueChanged += Line_ValueChanged;
			endLine.ValueChanged += Line_ValueChanged;
			UpdateValue();
		}

		/// <summary>幅</summary>
		public MeasurementItem Width { get; } = new MeasurementItem(MeasurementItemType.ProfileWidth);

		public ISimpleProfileVerticalLine StartLine { get; }

		public ISimpleProfileVerticalLine EndLine { get; }

		/// <summary>幅を示す線分</summary>
		public SimpleProfileHorizontalSegment MeasurementSegment { get; }

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; }

		public override ISimpleProfileFigure[] Tool { get; }

		public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			// The label origin is the segment's midpoint at its height: ends at X 10 and 30 with Y
			// 5 give (20, 5). Any item other than Width gets PointD.NaN.
			return measurementItem == Width ? new PointD((MeasurementSegment.X1 + MeasurementSegment.X2) / 2, MeasurementSegment.Y) : PointD.NaN;
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			// The copy is built on the given line from clones of the three figures, so it has its
			// own subscriptions, and its constructor recomputes the width from those clones.
			return new SimpleProfileWidthResult(profileLine, (ISimpleProfileVerticalLine)StartLine.Clone(), (ISimpleProfileVerticalLine)EndLine.Clone(), (SimpleProfileHorizontalSegment)MeasurementSegment.Clone());
		}

		public override void Dispose()
		{
			StartLine.ValueChanged -= Line_ValueChanged;
			EndLine.ValueChanged -= Line_ValueChanged;
		}

		private void UpdateValue()
		{
			// The segment runs from StartLine.X to EndLine.X in that order, so X1 may be greater
			// than X2.
			MeasurementSegment.SetValue(StartLine.X, EndLine.X, MeasurementSegment.Y);
			// Abs makes the width independent of which line lies to the left: start X 30 and end X
			// 10 give 20.
			Width.Value = Math.Abs(EndLine.X - StartLine.X);
		}

		private void Line_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			UpdateValue();
		}
	}
}
