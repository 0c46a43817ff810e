/*
 * Checks profile helpers on small hand-built data: a vertical cursor that maps a chart value to a
 * sample index, a straight line shifted onto the interpolated profile height, section data that
 * interpolates and rescales its x values, ordering and spreading of a profile line, its extension
 * to the image edge, mouse-to-model point conversion with edge snapping, and a cursor pair kept
 * inside the profile. The Profile helper builds a one-row profile with 2 μm between samples, so n
 * heights make a profile 2·(n−1) μm long.
 */
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model.Roi;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.D3;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI.M3DChart;
using Xunit;

namespace MiraTo.Tests
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;

	public class ProfileToolTests
	{
		/// <summary>Profile along row 0: 2 μm per pixel, 1 nm per height step.</summary>
		private static ProfileResult Profile(params int[] heights)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			return new ProfileResult(new ProfileLine(line, 0, heights.Length - 1), new[] { ProfileTests.Section(heights) },
				new Calibration(2, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null, true, 80000);
		}

		[Fact]
		public void VerticalCursorGivesTheProfileIndexAndRatioAtItsValue()
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			using (var cursor = new ProfileLineVerticalCursor(new M3DChartColorLine { Value = 6 }))
			{
				// Before a profile is assigned the cursor has no index, marked by int.MinValue,
				// and it is hidden.
				Assert.Equal(int.MinValue, cursor.Position);
				Assert.False(cursor.Visible);

				cursor.CurrentProfileResult = profile;
				// Value 6 μm at 2 μm per sample is index 3; eight samples span 14 μm, so the ratio
				// is 6/14.
				Assert.Equal(3, cursor.Position);
				Assert.Equal(6 / 14.0, cursor.PositionRatio, 9);
				Assert.Equal(new ProfileLineCursorStatus { Value = 6, Visible = true }.Value, cursor.GetStatus().Value);
			}
		}

		[Fact]
		public void ValnoTecLineIsMovedOntoTheInterpolatedProfileHeight()
		{
			var profile = Profile(0, 10, 20, 30, 40);
			var line = new LinearFunction(0.5, 100);

			// x = 3 μm lies between samples 1 (x 2, 10 nm) and 2 (x 4, 20 nm): the profile is 15 there.
			Assert.True(LinearFunctionAdjuster.AdjustToProfile(line, 3, profile));
			// Only the offset moves, so the slope stays 0.5 and the line now passes through (3,
			// 15).
			Assert.Equal(15, line.Calc(3), 9);
			Assert.Equal(0.5, line.Slope);

			// Outside the profile the line is left as it is.
			Assert.False(LinearFunctionAdjuster.AdjustToProfile(line, 8.5, profile));
			// 8.5 lies past the 8 μm length and -0.5 before 0, so both calls return false and the
			// earlier adjustment stays.
			Assert.False(LinearFunctionAdjuster.AdjustToProfile(line, -0.5, profile));
			Assert.Equal(15, line.Calc(3), 9);
		}

		[Fact]
		public void ValnoTecLineIsMovedOntoTheLastSampleAtTheEndOfTheProfile()
		{
			var profile = Profile(0, 10, 20, 30, 40);
			var line = new LinearFunction(0.5, 100);

			// x = 8 μm is the profile length, the last sample (40 nm).
			Assert.True(LinearFunctionAdjuster.AdjustToProfile(line, profile.Length, profile));
			// The end itself counts as inside, so x equal to Length still adjusts the line, here
			// to 40 nm.
			Assert.Equal(40, line.Calc(8), 9);
			Assert.Equal(0.5, line.Slope);
		}

		[Fact]
		public void SectionDataInterpolatesInsideItsRangeAndConvertsUnitsInPlace()
		{
			double[] xs = { 1, 3, 5 };
			var data = new ExtendSectionData(xs, new double[] { 10, 20, 40 }, CalibrationUnit.um, CalibrationUnit.um);

			// Values are linear between samples: x 2 is halfway from (1, 10) to (3, 20), which
			// gives 15; outside 1 to 5 the result is NaN.
			Assert.Equal(15, data.XToY(2), 9);
			Assert.Equal(20, data.XToY(3));
			Assert.Equal(30, data.XToY(4), 9);
			Assert.True(double.IsNaN(data.XToY(0.5)));
			Assert.True(double.IsNaN(data.XToY(5.5)));

			var copy = (ExtendSectionData)data.Clone();
			// The conversion rescales the very array given to the constructor, 1 μm becoming 1000
			// nm, so that array is shared with the section.
			data.ConvertUnit(CalibrationUnit.nm, CalibrationUnit.um);
			Assert.Equal(new double[] { 1000, 3000, 5000 }, xs);
			Assert.Equal(CalibrationUnit.nm, data.XUnit);
			Assert.Equal(15, data.XToY(2000), 9);
			// The clone keeps its own arrays.
			Assert.Equal(3, copy.IndexToX(1));
		}

		[Fact]
		public void ProfileLineIsOrderedSpreadIntoParallelsAndStretchedAcrossTheImage()
		{
			var reversed = new ProfileLineRoi(new Point(10, 5), new Point(2, 5), false);
			// A free line is turned to run from the smaller x; a line built with true as its last
			// argument keeps its direction.
			ProfileUtility.AdjustStartEnd(ref reversed);
			Assert.Equal(new Point(2, 5), reversed.Start);
			var fixedLine = new ProfileLineRoi(new Point(10, 5), new Point(2, 5), true);
			ProfileUtility.AdjustStartEnd(ref fixedLine);
			Assert.Equal(new Point(10, 5), fixedLine.Start);

			// Three parallels of a horizontal line lie one pixel below, on and above it.
			var line = new ProfileLineRoi(new Point(0, 10), new Point(20, 10), false);
			// Of three parallels, index 0 is shifted by +1 in y, index 1 is the line itself and
			// index 2 is shifted by −1.
			Assert.Equal(new Point(0, 11), ProfileUtility.GetMultiLineRoi(3, line, 0).Start);
			Assert.Equal(new Point(20, 10), ProfileUtility.GetMultiLineRoi(3, line, 1).End);
			Assert.Equal(new Point(20, 9), ProfileUtility.GetMultiLineRoi(3, line, 2).End);

			var size = new Size(10, 10);
			// The line is continued along its slope up to the image bounds: slope 0.5 through (2,
			// 1) meets x 0 at y 0 and x 10 at y 5.
			LineRoiF rising = ProfileUtility.ExtendToEdge(new LineRoiF(2, 1, 4, 2), size);
			Assert.Equal(new PointF(0, 0), rising.Start);
			Assert.Equal(new PointF(10, 5), rising.End);
			LineRoiF falling = ProfileUtility.ExtendToEdge(new LineRoiF(2, 8, 4, 7), size);
			Assert.Equal(new PointF(0, 9), falling.Start);
			Assert.Equal(new PointF(10, 4), falling.End);
			// A steep line enters at the top and leaves at the bottom edge.
			LineRoiF steep = ProfileUtility.ExtendToEdge(new LineRoiF(1, 0, 2, 4), size);
			Assert.Equal(new PointF(1, 0), steep.Start);
			// Slope 4 through (1, 0) reaches y 10 at x 3.5, before it reaches either side edge.
			Assert.Equal(new PointF(3.5f, 10), steep.End);
		}

		[Fact]
		public void D3ProfilePointIsTakenInsideTheImageAndSnappedToTheNearestEdgeOutside()
		{
			// The image (100 x 50) is shown twice as large, moved by 10 pixels.
			var image = new Rectangle(0, 0, 100, 50);
			var viewer = new Rectangle(0, 0, 300, 200);
			System.Func<Point, Point?> toModel = s => new Point((s.X - 10) / 2, (s.Y - 10) / 2);
			System.Func<Point, MiraTo.D2Model.PointD> toScreen = m => new MiraTo.D2Model.PointD(m.X * 2 + 10, m.Y * 2 + 10);
			Point model;

			Assert.True(D3ProfilePointConverter.ConvertMousePointToModel(new Point(50, 30), image, viewer, toModel, toScreen, out model));
			Assert.Equal(new Point(20, 10), model);

			// Screen (250, 60) maps to model (120, 25), past the 100-pixel width, so x is snapped
			// to the edge at 100 and y is kept.
			Assert.True(D3ProfilePointConverter.ConvertMousePointToModel(new Point(250, 60), image, viewer, toModel, toScreen, out model));
			Assert.Equal(new Point(100, 25), model);

			// Screen (100, 190) maps to (45, 90), below the 50-pixel height, so y is snapped to
			// 50.
			Assert.True(D3ProfilePointConverter.ConvertMousePointToModel(new Point(100, 190), image, viewer, toModel, toScreen, out model));
			Assert.Equal(new Point(45, 50), model);
		}

		[Fact]
		public void ExtendCursorPairTakesPositionsInTheProfileUnitAndKeepsItsWidthInsideTheProfile()
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			using (var chart = new M3DChartControl())
			{
				var pair = new ExtendVerticalCursorPair(Color.Red);
				pair.Initialize(chart, true);
				pair.CurrentProfileResult = profile;
				// No status yet: the pair spans the profile (5% margins round to none here).
				Assert.Equal(0, pair.Cursor1Pos);
				Assert.Equal(14, pair.Cursor2Pos);

				pair.SetStatus(new ExtendCursorPairStatus { Cursor1Pos = 2000, Cursor2Pos = 6000, Unit = CalibrationUnit.nm }, null);
				// Positions given in nm are converted to the profile's μm, so 2000 nm becomes 2.
				Assert.Equal(2, pair.Cursor1Pos, 9);
				Assert.Equal(6, pair.Cursor2Pos, 9);

				// Past the end the pair is clamped and pushed back to its width of 8 μm.
				pair.SetStatus(new ExtendCursorPairStatus { Cursor1Pos = 12, Cursor2Pos = 20, Unit = CalibrationUnit.um }, null);
				// 12 to 20 is 8 wide; 20 is clamped to the 14 μm end, and the first cursor then
				// sits at 14 − 8 = 6.
				Assert.Equal(6, pair.Cursor1Pos, 9);
				Assert.Equal(14, pair.Cursor2Pos, 9);

				// A locked width wins over the width of the new positions.
				pair.SetStatus(new ExtendCursorPairStatus { Cursor1Pos = 12, Cursor2Pos = 20, Unit = CalibrationUnit.um },
				               new ExtendCursorPairStatus { Cursor1Pos = 0, Cursor2Pos = 3, Unit = CalibrationUnit.um });
				Assert.True(pair.WidthFixed);
				// The locked width is the 3 μm of the second status, so with the second cursor
				// clamped at 14 the first sits at 11.
				Assert.Equal(11, pair.Cursor1Pos, 9);
				Assert.Equal(14, pair.Cursor2Pos, 9);
			}
		}
	}
}
