/*
 * Builds 20 by 20 height grids from a function and checks the areal roughness parameters the
 * analyzer returns, with and without an L filter.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class SurfaceRoughnessTests
	{
		private static SurfaceRoughnessAnalyzer Analyzer(Func<int, int, int> height)
		{
			var data = new D3ViewerData(new Size(20, 20));
			for (int y = 0; y < 20; y++)
				for (int x = 0; x < 20; x++)
					data.ModelData.HeightData.SetHeight(height(x, y), x, y);
			var analyzer = new SurfaceRoughnessAnalyzer(data);
			// 1 nm per raw step on both XY and height keeps every parameter in raw units.
			analyzer.SetCalibration(new Calibration(1, CalibrationUnit.nm), new Calibration(1, CalibrationUnit.nm));
			return analyzer;
		}

		[Fact]
		public void StepSurfaceParametersWithoutFilters()
		{
			// The ROI reaches past the image, so every pixel is in: half of them 100 nm higher.
			var r = Analyzer((x, y) => x < 10 ? 0 : 100).Analyze(new RectangleRoi(-5, -5, 30, 30), double.NaN, double.NaN);
			Assert.Equal(50, r.Sq.Value, 9);
			Assert.Equal(0, r.Ssk.Value, 9);
			Assert.Equal(1, r.Sku.Value, 9);
			Assert.Equal(50, r.Sp.Value, 9);
			Assert.Equal(50, r.Sv.Value, 9);
			Assert.Equal(100, r.Sz.Value, 9);
			Assert.Equal(50, r.Sa.Value, 9);
		}

		[Fact]
		public void LFilterTakesTheTiltOutOfATiltedPlane()
		{
			var analyzer = Analyzer((x, y) => 100 * x + 50 * y);
			var roi = new RectangleRoi(-5, -5, 30, 30);
			var raw = analyzer.Analyze(roi, double.NaN, double.NaN);
			// An L filter of 5 removes the tilt, dropping Sq below 5% of the unfiltered value, and
			// the filter is reported back in LFilterItem.
			var filtered = analyzer.Analyze(roi, double.NaN, 5);
			Assert.True(raw.Sq.Value > 500);
			Assert.True(filtered.Sq.Value < raw.Sq.Value * 0.05, filtered.Sq.Value.ToString());
			Assert.Equal(5, filtered.LFilterItem.Value);
			Assert.True(double.IsNaN(analyzer.CalculateFilter(roi, 2, 5).Sq.Value));
		}
	}
}
