using System;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Roughness;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Width;
using Xunit;

namespace MiraTo.Tests
{
	public class SimpleProfileTests
	{
		/// <summary>A line whose samples lie 1000 nm apart (XY 1 μm) with heights in nm.</summary>
		internal static SimpleProfileLine Line(int[] heights)
		{
			var location = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			var sd = new[] { ProfileTests.Section(heights) };
			return new SimpleProfileLine
			{
				Location = location,
				SectionData = sd,
				SectionDataNm = SectionDataNm.Create(location, sd, new Calibration(1, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null),
			};
		}

		private static SimpleProfileSectionAverageHeight Section(double x1, double x2)
		{
			return new SimpleProfileSectionAverageHeight(
				new SimpleProfileHorizontalSection(new SimpleProfileSnappingVerticalLine { X = x1 }, new SimpleProfileSnappingVerticalLine { X = x2 }),
				new SimpleProfileHorizontalSegment());
		}

		[Fact]
		public void AreaStepHighFollowsTheSectionsItIsMeasuredFrom()
		{
			var line = Line(new[] { 0, 0, 0, 0, 0, 7, 7, 7, 7, 7 });
			var meas = Section(6000, 9000);
			var result = new SimpleProfileAreaStepHighResult(line, new[] { Section(0, 3000) }, meas, new SimpleProfileVerticalSegment { X = 5000 });
			Assert.Equal(7, result.StepHigh.Value, 9);
			// The segment goes to the measured boundary nearest its X, from the base to the step.
			Assert.Equal(6000, result.MeasurementSegment.X);
			Assert.Equal(0, result.MeasurementSegment.Y1, 9);
			Assert.Equal(7, result.MeasurementSegment.Y2, 9);

			// Widening the measured section over the whole line halves the step.
			meas.Section.Line1.X = 0;
			Assert.Equal(3.5, result.StepHigh.Value, 9);
			Assert.Equal(new[] { result.StepHigh }, result.Items);
		}

		[Fact]
		public void PointStepHighOnATiltedPlaneUsesTheLineThroughTheBases()
		{
			// Plane rising 2 nm per point, with a 10 nm bump at point 5.
			var heights = Enumerable.Range(0, 10).Select(i => 2 * i + (i == 5 ? 10 : 0)).ToArray();
			var line = Line(heights);
			var point = new SimpleProfileSnappingPoint();
			point.SetSectionData(line.SectionDataNm);
			point.X = 5200;
			Assert.Equal(5000, point.Point.X);
			var result = new SimpleProfilePointStepHighResult(line, new[] { Section(0, 2000), Section(7000, 9000) }, point, new SimpleProfileVerticalSegment { X = 0 });
			Assert.Equal(10, result.StepHigh.Value, 9);
			Assert.Equal(5000, result.MeasurementSegment.X);
		}

		[Fact]
		public void CirclesFromAnArcGiveItsRadius()
		{
			// An arc of radius 200 μm centred 50 μm along the line: heights in nm, points 1 μm apart.
			var heights = Enumerable.Range(0, 101).Select(i => (int)Math.Round(1000 * Math.Sqrt(200.0 * 200 - (i - 50) * (i - 50)))).ToArray();
			var line = Line(heights);

			var approx = new SimpleProfileCircleApprox(new SimpleProfileHorizontalSection(new SimpleProfileVerticalLine { X = 0 }, new SimpleProfileVerticalLine { X = 100000 }));
			var approxResult = new SimpleProfileApproxCircleResult(line, approx, new SimpleProfileRadiusSegment(approx, 0));
			// The heights are whole nm, so the fit is close but not exact.
			Assert.InRange(approxResult.Radius.Value, 199950, 200050);
			Assert.InRange(approx.Circle.Center.X, 49990, 50010);

			var points = new[] { 0.0, 50000, 100000 }.Select(x => new SimpleProfileSnappingPoint()).ToArray();
			var circle = new SimpleProfileCircle3Points(points[0], points[1], points[2]);
			var result = new SimpleProfile3PointCircleResult(line, circle, new SimpleProfileRadiusSegment(circle, Math.PI / 2));
			points[0].X = 0;
			points[1].X = 50000;
			points[2].X = 100000;
			Assert.InRange(result.Radius.Value, 199990, 200010);
			// The radius segment points straight up from the centre to the top of the arc.
			Assert.InRange(result.MeasurementRadiusSegment.Segment.Point2.Y, 199990, 200010);

			// A copy on another line measures that line's arc with its own figures.
			var half = heights.Select(h => h / 2).ToArray();
			var copy = (SimpleProfileCircleResult)result.CopyMeasure(Line(half));
			Assert.NotSame(result.Circle, copy.Circle);
			var expected = new MiraTo.D2Model.Circle(new[] { new MiraTo.D2Model.PointD(0, half[0]), new MiraTo.D2Model.PointD(50000, half[50]), new MiraTo.D2Model.PointD(100000, half[100]) });
			Assert.Equal(expected.Radius, copy.Radius.Value, 6);
			Assert.InRange(result.Radius.Value, 199990, 200010);
		}

		[Fact]
		public void RoughnessOfAShortWaveOnATiltAndItsUpdates()
		{
			// A 10 μm wave of 100 nm on a tilt; the cutoff of 80 μm keeps the wave as roughness.
			var heights = Enumerable.Range(0, 100).Select(i => (int)Math.Round(100 * Math.Sin(2 * Math.PI * i / 10)) + 3 * i).ToArray();
			var line = Line(heights);
			var result = new SimpleProfileRoughnessResult(line, 80, double.NaN);
			Assert.Equal(80000, result.CutoffItem.Value);
			Assert.InRange(result.Ra.Value, 58, 65);
			Assert.InRange(result.Rz.Value, 185, 210);
			Assert.InRange(result.RzJis.Value, 185, 210);
			Assert.InRange(result.WavinessCurve.YMax, -10, 10);

			result.CutoffRatio = 0.5;
			Assert.Equal(0.5 * 99000, result.CutoffItem.Value);

			// New section data on the line are measured again: a flat line has no roughness.
			line.SectionDataNm = Line(new int[100]).SectionDataNm;
			Assert.Equal(0, result.Ra.Value, 9);
			result.Dispose();
		}

		[Fact]
		public void WidthBetweenSnappedLinesFollowsTheLines()
		{
			var line = Line(new int[10]);
			var end = new SimpleProfileSnappingVerticalLine();
			end.SetSectionData(line.SectionDataNm);
			end.X = 4800;
			var result = new SimpleProfileWidthResult(line, new SimpleProfileSnappingVerticalLine { X = 1200 }, end, new SimpleProfileHorizontalSegment());
			// Both lines snap to the samples, 1000 nm apart.
			Assert.Equal(4000, result.Width.Value);
			end.X = 8100;
			Assert.Equal(7000, result.Width.Value);
			Assert.Equal(8000, result.MeasurementSegment.X2);
		}

		[Fact]
		public void AngleOfAVIsTakenOnTheSideOfTheMeasurementPoint()
		{
			// A V with its vertex at 5 μm: falling 1 nm per nm on the left, rising 2 nm per nm on the right.
			var line = Line(Enumerable.Range(0, 11).Select(i => i < 5 ? 1000 * (5 - i) : 2000 * (i - 5)).ToArray());
			Func<double, SimpleProfileSnappingPoint> at = x => { var p = new SimpleProfileSnappingPoint(); p.SetSectionData(line.SectionDataNm); p.X = x; return p; };
			double inside = Math.Acos(1 / Math.Sqrt(10));

			var v = new SimpleProfile3PointAngleResult(line, at(0), at(5000), at(10000), new MiraTo.D2Model.PointD(5000, 5000));
			Assert.Equal(inside, v.Angle.Value, 9);
			Assert.Equal(new MiraTo.D2Model.PointD(5000, 0), v.MeasurementArc.CenterPoint.Point);
			// Below and right of the vertex lies the other sector.
			v.MeasurementArc.MeasurementPoint = new MiraTo.D2Model.PointD(9000, 0);
			Assert.Equal(Math.PI - inside, v.Angle.Value, 9);

			var approx = new SimpleProfileApproxLineAngleResult(line,
				new SimpleProfileLineApprox(new SimpleProfileHorizontalSection(new SimpleProfileVerticalLine { X = 0 }, new SimpleProfileVerticalLine { X = 4000 })),
				new SimpleProfileLineApprox(new SimpleProfileHorizontalSection(new SimpleProfileVerticalLine { X = 6000 }, new SimpleProfileVerticalLine { X = 10000 })),
				new MiraTo.D2Model.PointD(5000, 5000));
			Assert.Equal(inside, approx.Angle.Value, 9);

			// Against the horizontal through the first point the left arm makes 45 degrees.
			var two = new SimpleProfile2PointAngleResult(line, at(0), at(5000), new MiraTo.D2Model.PointD(4000, 4500));
			Assert.Equal(Math.PI / 4, two.Angle.Value, 9);
		}

		[Fact]
		public void ComparisonWithAFlatBaseMeasuresTheBumpAndTheDip()
		{
			// (Raw heights below 0 count as missing, so the base sits at 10.)
			var baseLine = Line(Enumerable.Repeat(10, 10).ToArray());
			var curve = new SimpleProfileComparisonBaseCurve();
			curve.SetValues(baseLine.SectionDataNm.XArray, baseLine.SectionDataNm.YArray);
			var result = new SimpleProfileComparisonResult(Line(new[] { 10, 10, 10, 20, 20, 10, 10, 5, 10, 10 }), curve);
			Assert.Equal(4000, result.Width.Value);
			Assert.Equal(10, result.Height.Value);
			Assert.Equal(20000, result.UpperArea.Value, 9);
			Assert.Equal(5000, result.LowerArea.Value, 9);
		}
	}
}
