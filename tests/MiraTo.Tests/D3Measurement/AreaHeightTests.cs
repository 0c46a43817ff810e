/*
 * Checks that the area-height analyzer turns raw heights into calibrated statistics over a
 * rectangular ROI, and that the XY clipping set on the viewer data narrows the analysed area even
 * when the ROI stays the same.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class AreaHeightTests
	{
		[Fact]
		public void AreaStatisticsCoverTheRoiWithinTheClipping()
		{
			// An 8x8 grid, 0 except a 100 high block over x, y = 2..5.
			var data = new D3ViewerData(new Size(8, 8));
			for (int y = 2; y <= 5; y++)
				for (int x = 2; x <= 5; x++)
					data.ModelData.HeightData.SetHeight(100, x, y);
			var analyzer = new AreaHeightAnalyzer(data);
			// A gain of 2 nm per raw step makes the 100 block read 200 nm.
			analyzer.SetCalibration(new Calibration(2, CalibrationUnit.nm));

			var block = analyzer.Analyze(new RectangleRoi(2, 2, 3, 3));
			Assert.Equal(200, block.Mean.Value);
			Assert.Equal(0, block.StandardDeviation.Value);

			var all = analyzer.Analyze(new RectangleRoi(0, 0, 7, 7));
			Assert.Equal(200, all.Max.Value);
			Assert.Equal(0, all.Min.Value);
			// 16 of 64 pixels are raised, so the mean is 200 * 16 / 64 = 50, and the median falls
			// on the 48 ground pixels.
			Assert.Equal(50, all.Mean.Value);
			Assert.Equal(0, all.Median.Value);
			// The raw mean is 25, with 16 pixels 75 off and 48 pixels 25 off, so the population
			// deviation is sqrt(sum) / 8, times the gain 2.
			Assert.Equal(2 * Math.Sqrt(16 * 75.0 * 75 + 48 * 25.0 * 25) / 8, all.StandardDeviation.Value, 9);
			Assert.Equal("nm", all.Mean.Unit);

			// Clipped to columns 0..1 only the ground is left.
			data.ApplicationData.ClippingData.SetXYClipping(new Point(0, 0), new Point(1, 7));
			var clipped = analyzer.Analyze(new RectangleRoi(0, 0, 7, 7));
			Assert.Equal(0, clipped.Max.Value);
			// The clipping corners are inclusive: columns 0..1 and rows 0..7 give a 2 by 8
			// rectangle.
			Assert.Equal(new Rectangle(0, 0, 2, 8), clipped.ClippingArea);
		}
	}
}
