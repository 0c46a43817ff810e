/*
 * Checks point tests and height statistics on a small height grid. It covers whether a point lies
 * on the image, holds data under the mask, and falls inside the XY clipping, and it covers the
 * average and range of the heights that hold data.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class D3ViewerUtilityTests
	{
		/// <summary>
		/// Builds a fresh grid on each call, so clipping set by one test does not reach another.
		/// </summary>
		static D3ViewerData Grid()
		{
			// Heights 10 * x + y on a 4 x 3 image; the mask drops (3, 2), the highest point.
			var data = new D3ViewerData(new Size(4, 3));
			for (int y = 0; y < 3; y++)
				for (int x = 0; x < 4; x++)
					data.ModelData.HeightData.SetHeight(10 * x + y, x, y);
			var mask = new MaskData(4, 3, true);
			mask.SetValue(3, 2, false);
			data.ModelData.MaskData = mask;
			return data;
		}

		/// <summary>
		/// The clipping covers x 0..3 and y 0..1. (0, 2) is on the image with data but below the
		/// clip, (3, 2) is masked and outside, and (4, 0) lies off the 4-wide image, so every check
		/// fails for it.
		/// </summary>
		[Theory]
		[InlineData(0, 0, true, true, true)]
		[InlineData(3, 2, true, false, false)]
		[InlineData(4, 0, false, false, false)]
		[InlineData(2, 1, true, true, true)]
		[InlineData(0, 2, true, true, false)]
		public void PointsAreTestedAgainstTheImageTheMaskAndTheXYClipping(int x, int y, bool onImage, bool withData, bool inClipping)
		{
			var data = Grid();
			data.ApplicationData.ClippingData.SetXYClipping(new Point(0, 0), new Point(3, 1));
			var p = new Point(x, y);
			Assert.Equal(onImage, D3ViewerUtility.IsValidPoint(data, p));
			Assert.Equal(withData, D3ViewerUtility.IsValidData(data, p));
			// A point off the image is never reported as in the clipping, so inClipping is
			// combined with onImage.
			Assert.Equal(inClipping && onImage, D3ViewerUtility.IsPointInClippingArea(data, p));
		}

		[Fact]
		public void HeightsWithDataGiveTheAverageAndTheZClippingRange()
		{
			var data = Grid();
			// The box around (3, 1) covers x 2..4 and y 0..2; (3, 2) and x = 4 hold no data.
			// (20 + 21 + 22 + 30 + 31) / 5 = 24.8 rounds to 25.
			Assert.Equal(25, D3ViewerUtility.GetAverageHeight(data, new Point(3, 1), new Size(3, 3)));

			// Masked (3, 2), whose height of 32 is the highest, is skipped, so the maximum is 31.
			int min, max;
			D3ViewerUtility.GetExistHeight(data, out min, out max);
			Assert.Equal(0, min);
			Assert.Equal(31, max);

			// ClipZAxisRange sets MinZ and MaxZ to the range of heights with data and returns
			// true. A second call finds that range already set and returns false.
			Assert.True(D3ViewerUtility.ClipZAxisRange(data));
			Assert.Equal(0, data.ApplicationData.ClippingData.MinZ);
			Assert.Equal(31, data.ApplicationData.ClippingData.MaxZ);
			Assert.False(D3ViewerUtility.ClipZAxisRange(data));
		}
	}
}
