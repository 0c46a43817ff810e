/*
 * Builds one-row profiles from integer height lists and checks the step-height, radius, angle,
 * point-height and circle results derived from them, including how each result moves between the
 * XY calibration, the height calibration and image coordinates.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Radius;
using MiraTo.D3Measurement.StepHigh;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileMeasurementTests
	{
		/// <summary>1 μm per point along X, heights in nm.</summary>
		private static ProfileResult Profile(int[] heights)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			// XY is 1 μm per point and height 1 nm per raw step, with no correct function, and the
			// profile line spans from the first point to the last.
			return new ProfileResult(new ProfileLine(line, 0, heights.Length - 1), new[] { ProfileTests.Section(heights) },
				new Calibration(1, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null, true, 80000);
		}

		[Fact]
		public void StepHighIsTakenFromOneBaseOrFromTheLineThroughTwo()
		{
			var step = Profile(new[] { 2, 4, 3, 3, 50, 51, 49, 50 });
			// Points 0..3 average 3 and points 4..7 average 50, which gives the 47 step.
			var one = new StepHighResult(0, 3, 7, 4, step);
			Assert.Equal(StepHighAreasMode.OneArea, one.Mode);
			Assert.Equal(47, one.StepHigh.Value, 9);

			// A plane rising 10 nm per point with a 30 nm bump in the middle.
			var tilted = Profile(Enumerable.Range(0, 11).Select(i => 10 * i + (i >= 4 && i <= 6 ? 30 : 0)).ToArray());
			var two = new StepHighResult(0, 2, 8, 10, 4, 6, tilted);
			Assert.Equal(50, two.BaseHeight, 9);
			Assert.Equal(30, two.StepHigh.Value, 9);
		}

		[Fact]
		public void RadiusFromAnArcProfile()
		{
			// Radius 100 μm centred 20 μm along: heights in nm, 1 μm per point, so the unit is nm.
			var p = Profile(Enumerable.Range(0, 41).Select(i => (int)Math.Round(1000 * Math.Sqrt(100.0 * 100 - (i - 20) * (i - 20)))).ToArray());
			// Heights in nm against 1 μm spacing give a radius in nm, the smaller unit, while
			// CenterX reads 20 along the line.
			var fit = new RadiusResult(0, 40, p);
			Assert.True(fit.Measured);
			Assert.InRange(fit.Radius.Value, 99900, 100100);
			Assert.Equal("nm", fit.Radius.Unit);
			Assert.InRange(fit.CenterX, 19.99, 20.01);
			var three = new RadiusResult(0, 20, 40, p);
			Assert.InRange(three.Radius.Value, 99950, 100050);
			// Points on a straight line give no circle.
			Assert.False(new RadiusResult(0, 1, 2, Profile(new[] { 0, 0, 0 })).Measured);
		}

		[Fact]
		public void AngleIsMeasuredInOneUnitOnBothAxes()
		{
			var p = Profile(new[] { 0, 0 });
			// 1 μm across and 1000 nm up is 45 degrees once both are in nm.
			var rising = AngleResult.MakeNormalizedLine(new LineRoiD(0, 0, 1, 1000), p);
			var flat = AngleResult.MakeNormalizedLine(new LineRoiD(0, 0, 1, 0), p);
			var a = new AngleResult(rising, flat, p);
			Assert.Equal(45, a.Angle.Value, 9);
			a.SetCalibration(new Calibration(1, CalibrationUnit.um), new Calibration(1, CalibrationUnit.um));
			Assert.Equal(45, a.Angle.Value, 9);
			Assert.Equal(1, a.Line1.End.X, 9);
		}

		[Fact]
		public void PointHeightFollowsCalibrationAndCoordinates()
		{
			var r = new PointHeightResult(40, new Point(3, 7), new Calibration(0.5, -5, CalibrationUnit.um), new Calibration(2, CalibrationUnit.um),
				new ImageCoordinateData(ImageOrigin.BottomLeft, new Point(0, 9)));
			// Raw 40 at gain 0.5 and intercept -5 gives 15 μm. X is 3 * 2 = 6, and with the origin
			// at row 9, Y is (9 - 7) * 2 = 4.
			Assert.Equal(15, r.Value.Value);
			Assert.Equal("μm", r.Value.Unit);
			Assert.Equal(new double[] { 6, 4, 15 }, new[] { r.LocationX.Value, r.LocationY.Value, r.Value.Value });
			r.SetXYCoordinate(new ImageCoordinateData(ImageOrigin.TopLeft, new Point(0, 0)));
			r.SetCalibration(new Calibration(2, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm));
			// With a top-left origin at (0, 0), Y is 7 * 2 = 14, and at 1 nm per raw step the
			// height is 40 nm.
			Assert.Equal(new double[] { 6, 14, 40 }, new[] { r.LocationX.Value, r.LocationY.Value, r.Value.Value });
			Assert.Equal("nm", r.Value.Unit);
		}

		[Fact]
		public void CircleCentreIsPlacedInTheCoordinatesWithItsRadiusInXYUnits()
		{
			var circle = new MiraTo.D2Model.Circle(new[] { new MiraTo.D2Model.PointD(0, 4), new MiraTo.D2Model.PointD(5, 9), new MiraTo.D2Model.PointD(10, 4) });
			var r = new CircleResult(circle, 40, new Point(5, 4), new MiraTo.D2Model.PointD[0], new Calibration(0.5, CalibrationUnit.um),
				new Calibration(2, CalibrationUnit.um), new ImageCoordinateData(ImageOrigin.BottomLeft, new Point(1, 9)));
			// The circle through (0,4), (5,9) and (10,4) has centre (5,4) and a radius of 5
			// pixels, which is 10 μm at 2 μm per pixel. The centre maps to ((5 - 1) * 2, (9 - 4) *
			// 2) = (8, 10), and raw 40 at 0.5 gives 20.
			Assert.Equal(10, r.Radius.Value, 9);
			Assert.Equal(8, r.CenterPoint.LocationX.Value, 9);
			Assert.Equal(10, r.CenterPoint.LocationY.Value, 9);
			Assert.Equal(20, r.CenterPoint.Value.Value);
		}
	}
}
