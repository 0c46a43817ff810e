using MiraTo.D2Figure;
using MiraTo.Imaging;

namespace MiraTo.Tests
{
	/// <summary>
	/// Gray test images: a background of 20 with bright squares painted through RectangleRoi fills.
	/// </summary>
	internal static class ImagingTestImages
	{
		public static VsiImageData Gray(int width, int height, params D2Rectangle[] squares)
		{
			var image = new VsiImageData(width, height, VsiPixelFormat.Gray8);
			image.Fill(null, 20);
			foreach (var square in squares)
			{
				image.Fill(new RectangleRoi(square), 200);
			}
			return image;
		}

		public static int Value(IVsiImage image, int x, int y)
		{
			return image.GetPixel(x, y).Red;
		}
	}
}
