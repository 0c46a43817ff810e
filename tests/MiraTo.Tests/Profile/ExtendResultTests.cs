using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend.Angle;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Profile.Extend.Intersection;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DApp.Profile.Extend.Persister;
using Xunit;

namespace MiraTo.Tests
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;

	public class ExtendResultTests
	{
		/// <summary>Profile along row 0: 2 μm per pixel, heights in nm.</summary>
		private static ProfileResult Profile(params int[] heights)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			return new ProfileResult(new ProfileLine(line, 0, heights.Length - 1), new[] { ProfileTests.Section(heights) },
				new Calibration(2, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null, true, 80000);
		}

		// Samples 0, 4 and 8 lie on the circle around (8000 nm, 0) with radius 10000 nm.
		private static readonly int[] Arc = { 6000, 7000, 9000, 9500, 10000, 9600, 9100, 8100, 6000 };

		[Fact]
		public void ThreePointCircleGoesThroughThePickedSamplesAndItsBandSpansEverySampleBetween()
		{
			var profile = Profile(Arc);
			var circle = ExtendCircleMeasurement.MeasureCircle3Points(8, 0, 4, profile);
			Assert.Equal(8000, circle.Center.X, 3);
			Assert.Equal(0, circle.Center.Y, 3);
			Assert.Equal(10000, circle.Radius.Value, 3);
			Assert.True(circle.Circulality.IsEmpty);

			double inside = 10000, outside = 10000;
			for (int i = 0; i < Arc.Length; i++)
			{
				double r = Math.Sqrt(Math.Pow(2000.0 * i - 8000, 2) + Math.Pow(Arc[i], 2));
				inside = Math.Min(inside, r);
				outside = Math.Max(outside, r);
			}
			var band = ExtendCircleMeasurement.MeasureCirculality3Points(0, 4, 8, profile);
			Assert.Equal(inside, band.InsideRadius, 3);
			Assert.Equal(outside, band.OutsideRadius, 3);
			Assert.Equal(outside - inside, band.Circulality.Value, 3);
		}

		[Theory]
		[InlineData(0, 0, 8)]   // a repeated sample
		[InlineData(0, 1, 2)]   // three samples on one straight line
		public void ThreePointCircleIsNullWithoutThreeSamplesOnACircle(int p1, int p2, int p3)
		{
			Assert.Null(ExtendCircleMeasurement.MeasureCircle3Points(p1, p2, p3, Profile(0, 10, 20, 30, 40, 50, 60, 70, 80)));
		}

		[Fact]
		public void RangeCircleIsFittedOverAllSamplesOfItsRangesAndNeedsThreeOfThem()
		{
			var profile = Profile(6000, 7000, 7800, 8000, 10000, 9000, 6000, 8000, 6000);
			// The single-sample ranges 0..0, 4..4 and 8..8 hold just the three circle samples.
			var circle = ExtendCircleMeasurement.MeasureCircle2Points(new[] { 0, 0, 4, 4, 8, 8 }, profile);
			Assert.Equal(10000, circle.Radius.Value, 3);
			Assert.Null(ExtendCircleMeasurement.MeasureCircle2Points(3, 4, profile));
			Assert.Null(ExtendCircleMeasurement.MeasureCircle2Points(new[] { 5 }, profile));
		}

		[Theory]
		[InlineData(10f, Math.PI / 4)]      // both points right of the crossing
		[InlineData(0f, 3 * Math.PI / 4)]   // the second point on the other side
		public void AngleIsTakenBetweenTheLinesOnTheSidesOfTheirPickedPoints(float point2X, double expected)
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 5), profile);
			var angle = new ExtendAngle(rising, level, new PointF(10, 10), new PointF(point2X, 5), 100, profile);
			Assert.Equal(expected, angle.Angle.Value, 5);
			Assert.True(angle.IsDepended(level));
		}

		[Fact]
		public void IntersectionsOfTwoLinesALineAndACircleAndTwoCircles()
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 3), profile);
			var circle = new ExtendCircle(5, new PointF(5, 0), profile);

			// The lines are in the common smaller unit (nm); the point is kept as X in μm, Y in nm.
			var cross = Assert.Single(ExtendIntersection.Create(rising, level, profile));
			Assert.Equal(0.003, cross.Position.X, 6);
			Assert.Equal(3, cross.Position.Y, 6);

			var onCircle = ExtendIntersection.Create(circle, level, profile);
			Assert.Equal(2, onCircle.Length);
			Assert.Contains(onCircle, p => Math.Abs(p.Position.X - 0.001) < 1e-6 && Math.Abs(p.Position.Y - 3) < 1e-4);
			Assert.Contains(onCircle, p => Math.Abs(p.Position.X - 0.009) < 1e-6 && Math.Abs(p.Position.Y - 3) < 1e-4);
			Assert.True(onCircle[0].IsDepended(circle));

			Assert.Null(ExtendIntersection.Create(circle, new ExtendCircle(1, new PointF(0, 0), profile), profile));
		}

		[Fact]
		public void LeastSquaresLineMinimisesVerticalOrPerpendicularResiduals()
		{
			double[] x = { 0, 1, 2, 3 }, y = { 0, 0, 2, 2 };
			var vertical = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.Linear, x, y).Function;
			Assert.Equal(0.8, vertical.Slope, 9);
			Assert.Equal(-0.2, vertical.Intercept, 9);

			// Principal axis: slope (syy - sxx + sqrt((syy - sxx)^2 + 4 sxy^2)) / (2 sxy), with sxx 5, syy 4, sxy 4.
			var perpendicular = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.NotY, x, y).Function;
			double slope = (-1 + Math.Sqrt(65)) / 8;
			Assert.Equal(slope, perpendicular.Slope, 9);
			Assert.Equal(1 - slope * 1.5, perpendicular.Intercept, 9);

			var exact = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.Straight, new double[] { 1, 2, 4 }, new double[] { 3, 5, 9 }).Function;
			Assert.Equal(2, exact.Slope, 9);
			Assert.Equal(1, exact.Intercept, 9);
		}

		[Fact]
		public void DprElementsOfAnAngleAndItsLinesRestoreTheLinesTheAngleAndTheirProfileFromTheData()
		{
			var data = new D3ViewerData(new Size(8, 2));
			for (int x = 0; x < 8; x++)
				data.ModelData.HeightData.SetHeight(x * 10, x, 0);
			data.ModelData.Calibration = 2;
			data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
			data.ModelData.GCalibration = 1;
			data.ModelData.GCalibrationUnit = D3ViewerCalibrationUnit.nm;

			var profile = Profile(0, 10, 20, 30, 40, 50, 60, 70);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 5), profile);
			var angle = new ExtendAngle(rising, level, new PointF(10, 10), new PointF(10, 5), 100, profile);
			var saved = new IExtendProfileResult[] { rising, level, angle };
			var ids = new Dictionary<IExtendProfileResult, Guid>();
			foreach (var result in saved)
				ids[result] = Guid.NewGuid();
			var doc = new XmlDocument();
			var elements = Array.ConvertAll(saved, r => r.CreateXmlElement(doc, ids));

			// Lines first, as the persister orders its restorers: the angle finds them by their ids.
			var restorers = new[] { ExtendLine.DprRestorer, ExtendAngle.DprRestorer };
			var table = new Dictionary<Guid, IExtendProfileResult>();
			var restored = Array.ConvertAll(elements, e => Array.Find(restorers, r => r.CheckXmlElement(e)).FromXml(e, table, data));

			var restoredAngle = Assert.IsType<ExtendAngle>(restored[2]);
			Assert.Same(restored[0], restoredAngle.Line1);
			Assert.Same(restored[1], restoredAngle.Line2);
			Assert.Equal(5, restoredAngle.Line2.Func.Intercept, 9);
			Assert.Equal(angle.Angle.Value, restoredAngle.Angle.Value, 5);
			var source = restoredAngle.SourceProfile;
			Assert.Equal(new Point(0, 0), source.ProfileLine.Location.Start);
			Assert.Equal(new Point(7, 0), source.ProfileLine.Location.End);
			Assert.Equal(CalibrationUnit.um, source.XYCalibration.Unit);
			Assert.Equal(70, source.AveHeightList[7], 9);
			Assert.False(ExtendLine.DprRestorer.CheckXmlElement(elements[2]));
		}
	}
}
