/*
 * Exercises D3ViewerData on small synthetic images. The tests cover the internal 2D colour image,
 * clipping heights and mask to a rectangle, and weighted moving-average smoothing with
 * cancellation.
 */
using System.Drawing;
using System.Reflection;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class D3ViewerDataTests
	{
		/// <summary>
		/// Fills every row with the same left-to-right ramp from 0 to 65535. Width must be at least
		/// 2, or the division fails. For width 5 the integer steps are 0, 16383, 32767, 49151 and
		/// 65535.
		/// </summary>
		private static D3ViewerData CreateRamp(int width, int height)
		{
			D3ViewerData data = new D3ViewerData(new Size(width, height));
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					data.ModelData.HeightData.SetHeight(x * 65535 / (width - 1), x, y);
				}
			}
			return data;
		}

		[Fact]
		public void TwoDimensionalImageColoursEachPixelByItsHeight()
		{
			D3ViewerData data = new D3ViewerData(new Size(2, 2));
			data.ModelData.HeightData.SetHeight(65535, 1, 0);
			data.ApplicationData.D2DispMode = DisplayMethods.Surface;

			// The 2D image is internal (the 2D viewer shows it): read through reflection.
			Bitmap image = (Bitmap)typeof(D3ViewerData).GetProperty("Current2DImage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data);

			// Only the top-right pixel is high: a row or column swap would show here.
			Assert.Equal(data.GetD2Color(1.0).ToArgb(), image.GetPixel(1, 0).ToArgb());
			// The untouched pixels are expected to hold height 0, the low end of the colour scale.
			Assert.Equal(data.GetD2Color(0.0).ToArgb(), image.GetPixel(1, 1).ToArgb());
			Assert.Equal(data.GetD2Color(0.0).ToArgb(), image.GetPixel(0, 0).ToArgb());
		}

		[Fact]
		public void ClippingKeepsTheHeightsAndMaskOfTheRectangle()
		{
			D3ViewerData data = CreateRamp(5, 4);
			MaskData mask = new MaskData(5, 4, true);
			mask.SetValue(3, 2, false);
			data.ModelData.MaskData = mask;

			// The rectangle covers X 2..4 and Y 1..2, so clipped (x, y) is original (x + 2, y +
			// 1). For example, clipped (1, 1) is the masked original (3, 2), and clipped (2, 0) is
			// original (4, 1).
			D3ViewerData clipped = data.GetClippingData(new Rectangle(2, 1, 3, 2));

			Assert.Equal(3, clipped.ModelData.ImageWidth);
			Assert.Equal(2, clipped.ModelData.ImageHeight);
			Assert.Equal(data.GetHeight(3, 2), clipped.GetHeight(1, 1));
			Assert.Equal(data.GetHeight(4, 1), clipped.GetHeight(2, 0));
			Assert.False(clipped.ModelData.MaskData.GetValue(1, 1));
			Assert.True(clipped.ModelData.MaskData.GetValue(0, 1));
		}

		[Fact]
		public void SmoothingAlongXSpreadsASpikeAndCanBeCancelled()
		{
			D3ViewerData data = new D3ViewerData(new Size(5, 1));
			data.ModelData.HeightData.SetHeight(9000, 2, 0);
			HeightData heights = data.ModelData.HeightData;

			// Uses a kernel size of 3 along X only; true means the smoothed buffer was made.
			Assert.True(heights.MakeSmoothedData(SmoothingMethods.WeightedMovingAverage, SmoothingDimensionals.DimensionalX, 3, null, null));
			unsafe
			{
				// The image has a single row, so the pointer index equals X.
				ushort* smoothed = (ushort*)heights.SmoothedData.ToPointer();
				// Weights 1,2,1 around the spike: 9000 * 2 / 4 at the spike and 9000 / 4 beside it.
				Assert.Equal(4500, smoothed[2]);
				Assert.Equal(2250, smoothed[1]);
				Assert.Equal(0, smoothed[0]);
			}

			CancelRequest cancel = new CancelRequest();
			// A request cancelled before the call makes MakeSmoothedData return false.
			cancel.Cancel();
			Assert.False(heights.MakeSmoothedData(SmoothingMethods.WeightedMovingAverage, SmoothingDimensionals.DimensionalX, 3, null, cancel));
		}
	}
}
