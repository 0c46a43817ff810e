using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Radius;
using MiraTo.M3DApp.Profile.Angle;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extensions;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Profile.Radius;
using MiraTo.M3DApp.Profile.StepHigh;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileChartMeasurementTests
	{
		/// <summary>A chart with its window, which redraws through BeginInvoke.</summary>
		private static M3DChartControl Chart()
		{
			var chart = new M3DChartControl();
			Assert.NotEqual(System.IntPtr.Zero, chart.Handle);
			return chart;
		}

		/// <summary>Profile along row 0: 2 μm per pixel, 1 nm per height step.</summary>
		private static ProfileResult Profile(params int[] heights)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			return new ProfileResult(new ProfileLine(line, 0, heights.Length - 1), new[] { ProfileTests.Section(heights) },
				new Calibration(2, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null, true, 80000);
		}

		[Fact]
		public void TwoAreaStepHeightIsTheMeasuredAreaOverTheBaseAreaWithLinesOnSamples()
		{
			using (var chart = Chart())
			using (var cursors = new ProfileLineCursorController(null))
			using (var areas = new StepHighAreas(chart, cursors))
			{
				areas.CurrentProfileResult = Profile(0, 0, 0, 0, 5, 5, 5, 5);
				areas.Mode = StepHighAreasMode.Areas2;
				Assert.Equal(StepHighMeasurementScene.Areas2Base, areas.Scene);

				// 4.9 μm lies between samples 2 (4 μm) and 3 (6 μm); the line is put on sample 2.
				areas.AddLine(0);
				areas.AddLine(4.9);
				Assert.Equal(StepHighMeasurementScene.Areas2Measure, areas.Scene);
				Assert.Null(areas.StepHighResult);

				areas.AddLine(10);
				areas.AddLine(14);
				Assert.Equal(StepHighMeasurementScene.Measured, areas.Scene);
				Assert.Equal(new double[] { 0, 4, 10, 14 }, areas.LineValues.ToArray());
				Assert.Equal(new[] { 0, 2 }, areas.StepHighResult.BaseIndices);
				Assert.Equal(5, areas.StepHighResult.StepHigh.Value, 9);

				// A new mode starts over.
				areas.Mode = StepHighAreasMode.Areas3;
				Assert.False(areas.IsMeasuring);
				Assert.Null(areas.StepHighResult);
			}
		}

		[Fact]
		public void ThreeAreaStepHeightTakesTheBaseBetweenTheOuterAreasAtTheMiddleArea()
		{
			// A slope of 1 nm per sample with a 10 nm bump at samples 5 and 6.
			var heights = Enumerable.Range(0, 12).Select(i => i + (i == 5 || i == 6 ? 10 : 0)).ToArray();
			using (var chart = Chart())
			using (var cursors = new ProfileLineCursorController(null))
			using (var areas = new StepHighAreas(chart, cursors))
			{
				areas.CurrentProfileResult = Profile(heights);
				areas.Mode = StepHighAreasMode.Areas3;
				// Base, measured area, base: samples 0-2, 5-6, 9-11.
				foreach (var x in new double[] { 0, 4, 10, 12, 18, 22 })
				{
					areas.AddLine(x);
				}
				Assert.Equal(StepHighMeasurementScene.Measured, areas.Scene);
				// The bases average 1 and 10 nm at samples 1 and 10; at 5.5 the base is 5.5 nm and the
				// area averages 15.5 nm.
				Assert.Equal(new[] { 5, 6 }, areas.StepHighResult.MeasureIndices);
				Assert.Equal(5.5, areas.StepHighResult.BaseHeight, 9);
				Assert.Equal(10, areas.StepHighResult.StepHigh.Value, 9);
			}
		}

		[Theory]
		// Two points: the slope against the horizontal through the lower point, 1 μm across and
		// 1000 nm up. (A point at the origin counts as not placed.)
		[InlineData(new double[] { 2, 2000, 1, 1000 }, 45)]
		// Three points: the angle at the middle point.
		[InlineData(new double[] { 1, 2000, 2, 1000, 3, 2000 }, 90)]
		// Four points: between the lines from point 2 to point 1 and from point 3 to point 4.
		[InlineData(new double[] { 1, 1000, 2, 2000, 3, 1000, 4, 1000 }, 135)]
		public void AngleOnTheProfileChartIsTakenInOneUnitOnBothAxes(double[] xy, double degrees)
		{
			var profile = Profile(0, 0, 0, 0, 0, 0);
			var p = Enumerable.Range(0, xy.Length / 2).Select(i => new PointD(xy[2 * i], xy[2 * i + 1])).ToArray();
			var lines = p.Length == 2 ? new ProfileAngleLines(p[0], p[1], profile)
				: p.Length == 3 ? new ProfileAngleLines(p[0], p[1], p[2], profile)
				: new ProfileAngleLines(p[0], p[1], p[2], p[3], profile);

			Assert.True(lines.Check());
			Assert.Equal(degrees, lines.MakeAngleResult().Angle.Value, 4);
		}

		[Fact]
		public void RadiusArrowStartsAtTheCircleCentreInTheAxisUnits()
		{
			// Heights in nm, the chart's height axis in μm: the arrow starts at the centre in μm.
			var result = new RadiusResult(0, 4, 8, Profile(0, 0, 0, 0, 5, 0, 0, 0, 0));
			var figure = new ProfileRadiusFigure(result);
			using (var control = new M3DChartControl { Size = new Size(600, 300) })
			{
				Assert.NotEqual(System.IntPtr.Zero, control.Handle);
				var chart = new ChartControlSet(control, null, null, null, null, null);
				control.AfterDraw += (s, g) => figure.Draw(new ProfileChartGraphics(chart, g) { XAxisUnit = CalibrationUnit.um, YAxisUnit = CalibrationUnit.um });
				using (var image = new Bitmap(600, 300))
				using (var g = Graphics.FromImage(image))
				{
					control.Draw(g);
				}
			}
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			var arrow = (ChartArrowLine)typeof(ProfileRadiusFigure).GetField("measurementLineFigure", flags).GetValue(figure);
			Assert.Equal(result.CenterX, arrow.Line.Start.X, 6);
			Assert.Equal(result.CenterZ / 1000, arrow.Line.Start.Y, 6);
		}

		[Fact]
		public void ParallelLinesGiveNoAngle()
		{
			var lines = new ProfileAngleLines(new PointD(1, 1000), new PointD(2, 2000), new PointD(3, 1000), new PointD(4, 2000), Profile(0, 0, 0));
			Assert.False(lines.Check());
		}

		[Theory]
		// Both ends inside: the line stays.
		[InlineData(1, 1, 8, 3, false, 1, 1, 8, 3)]
		// One end outside: each coordinate is clipped to the bounds.
		[InlineData(2, 2, 15, -4, true, 2, 2, 9, 0)]
		// Both ends outside: the centre line along the longer side (9 wide, 4 high).
		[InlineData(-3, 7, 12, 9, true, 0, 2, 9, 2)]
		public void ProfileLineIsPutInsideTheImageBounds(int x1, int y1, int x2, int y2, bool moved, int ex1, int ey1, int ex2, int ey2)
		{
			var bounds = new Rectangle(0, 0, 9, 4);
			var line = new ProfileLineRoi(new Point(x1, y1), new Point(x2, y2), false);

			Assert.Equal(moved, line.PutLineInBounds(bounds, out var result));
			Assert.Equal(new Point(ex1, ey1), result.Start);
			Assert.Equal(new Point(ex2, ey2), result.End);
		}
	}
}
