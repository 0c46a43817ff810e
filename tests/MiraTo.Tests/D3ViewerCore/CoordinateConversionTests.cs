/*
 * Checks the linear per-axis mapping of CoordinateScaleConverter in its float form and its
 * truncating integer form.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core.Utility;
using Xunit;

namespace MiraTo.Tests
{
	public class CoordinateConversionTests
	{
		[Fact]
		public void ScaleConverterMapsEachAxisLinearly()
		{
			// Arguments read as the source X range, source Y range, destination X range and
			// destination Y range. X 2.5 of 0..10 maps to 50 of 0..200, and Y 1 of 0..4 maps to
			// 100 + 200 / 4 = 150.
			var converter = new CoordinateScaleConverter(0, 10, 0, 4, 0, 200, 100, 300);
			PointF p = converter.ConvertF(new PointF(2.5f, 1f));
			Assert.Equal(50f, p.X, 3);
			Assert.Equal(150f, p.Y, 3);
		}

		[Fact]
		public void ScaleConverterFlipsAnAxisWhoseMinIsAboveMaxAndTruncatesToInt()
		{
			// Source Y runs 0..100 downwards onto a destination that runs 100..0 upwards.
			var converter = new CoordinateScaleConverter(0, 10, 0, 100, 0, 3, 100, 0);
			Point p = converter.Convert(new Point(9, 25));
			// X: 3 / 10 * 9 = 2.7 truncates to 2; Y: 100 - 25 = 75.
			Assert.Equal(new Point(2, 75), p);
		}
	}
}
