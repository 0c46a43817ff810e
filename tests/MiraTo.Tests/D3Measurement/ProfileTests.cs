using System;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileTests
	{
		/// <summary>A section along X (row 0) with the given raw heights.</summary>
		internal static SectionData Section(params int[] heights)
		{
			var sd = new SectionData(heights.Length, true);
			for (int i = 0; i < heights.Length; i++)
			{
				sd.SetData(i, heights[i], i, 0);
			}
			return sd;
		}

		private static ProfileResult Profile(int[] heights, int cursor1, int cursor2, IFunction correct = null)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			return new ProfileResult(new ProfileLine(line, cursor1, cursor2), new[] { Section(heights) },
				new Calibration(2, CalibrationUnit.um), new Calibration(4, CalibrationUnit.nm), correct, true, 80000);
		}

		[Fact]
		public void StepProfileMeasuresHeightWidthAndLengthsBetweenTheCursors()
		{
			var p = Profile(new[] { 0, 0, 0, 0, 5, 5, 5, 5 }, 1, 6);
			Assert.Equal(new double[] { 0, 0, 0, 0, 20, 20, 20, 20 }, p.AveHeightList);
			Assert.Equal(20, p.Height.Value);
			Assert.Equal("nm", p.Height.Unit);
			Assert.Equal(10, p.Width.Value);
			Assert.Equal("μm", p.Width.Unit);
			Assert.Equal(3, p.XToIndex(p.IndexToX(3) + 0.9));
			Assert.Equal(14, p.Length);
			// Lengths and the area use the smaller unit (nm): 10 μm across, 20 nm up within 2 μm.
			Assert.Equal(8000 + Math.Sqrt(2000.0 * 2000 + 400), p.SurfaceLength.Value, 9);
			Assert.Equal(Math.Sqrt(10000.0 * 10000 + 400), p.DiagonalLength.Value, 9);
			// Between the chord (0 → 20 over 10000 nm) and the step at 6000..8000 nm.
			Assert.True(p.Area.Value > 0);
			Assert.Equal(5, p.YToHeight(20));
			Assert.Equal(20, p.HeightToY(5));
		}

		[Fact]
		public void TiltedProfileIsLevelledByTheCorrectFunction()
		{
			var heights = Enumerable.Range(0, 10).Select(i => 3 * i).ToArray();
			// 3 raw per point is 12 nm per point.
			var p = Profile(heights, 0, 9, new MiraTo.D2Model.LinearFunction(12, 0));
			Assert.All(p.AveHeightList, h => Assert.Equal(0, h, 9));
			Assert.Equal(0, p.Height.Value, 9);

			var data = (int[])heights.Clone();
			ProfileFilter.Regress(data, new Calibration(4, CalibrationUnit.nm));
			Assert.All(data, h => Assert.Equal(0, h));
		}

		[Fact]
		public void RoughnessCurveKeepsShortWavesAndDropsTiltAndLongWaves()
		{
			// A 10 μm wave plus a tilt; cutoff 80 μm at 1 μm per point.
			var heights = Enumerable.Range(0, 100).Select(i => (int)Math.Round(100 * Math.Sin(2 * Math.PI * i / 10) + 5 * i)).ToArray();
			var curve = new ProfileRoughnessCurve(heights, new Calibration(1, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), 1, 80000, true);
			for (int i = 30; i < 70; i++)
			{
				Assert.InRange(curve.RoughnessCurve[i] - 100 * Math.Sin(2 * Math.PI * i / 10), -3, 3);
				Assert.InRange(curve.WavinessCurve[i], -3, 3);
			}
		}

		[Fact]
		public void MeasurerAveragesStretchesAndFindsTheStepCrossing()
		{
			var p = Profile(new[] { 0, 0, 0, 0, 5, 5, 5, 5 }, 0, 7);
			Assert.Equal(10, ProfileMeasurer.GetAverageHeight(new[] { 2, 5 }, p));
			double x;
			Assert.True(ProfileMeasurer.GetFirstIntersection(p, new MiraTo.D2Model.LinearFunction(0, 10), 0, p.Length, out x));
			Assert.Equal(p.IndexToX(3.5), x, 9);
			// Searching backwards from the right end finds the same crossing.
			Assert.True(ProfileMeasurer.GetFirstIntersection(p, new MiraTo.D2Model.LinearFunction(0, 10), p.Length, 0, out x));
			Assert.Equal(p.IndexToX(3.5), x, 9);
			Assert.False(ProfileMeasurer.GetFirstIntersection(p, new MiraTo.D2Model.LinearFunction(0, 30), 0, p.Length, out x));
			Assert.Equal(-1, x);
		}

		[Fact]
		public void ComparisonProfileIsReadShiftedAndComparedBetweenTheCursors()
		{
			var p = Profile(new[] { 0, 0, 5, 5, 0, 0, 0, 0 }, 0, 7);
			Assert.Null(p.ComparisonResult);
			p.ComparisonProfile = Profile(new[] { 0, 5, 5, 0, 0, 0, 0, 0 }, 0, 7);
			var c = p.ComparisonResult;
			Assert.Equal(20, c.Height.Value);
			Assert.Equal(0, c.MeasurementHeightY1);
			Assert.Equal(20, c.MeasurementHeightY2);
			// 20 nm over 2 μm (2000 nm) on each side of the one point above and below.
			Assert.Equal(40000, c.UpperArea.Value, 9);
			Assert.Equal(40000, c.LowerArea.Value, 9);
			// Shifted by one point the two profiles match.
			p.ComparisonProfileShiftX = 2;
			Assert.Equal(0, p.ComparisonResult.Height.Value);
			Assert.Equal(0, p.ComparisonResult.UpperArea.Value);
		}
	}
}
