/*
 * Checks that a RectangleRoi whose rectangle is changed after an earlier fill is filled in its new
 * place.
 */
using MiraTo.D2Figure;
using MiraTo.Imaging;
using Xunit;

namespace MiraTo.Tests
{
	public class ImagingRoiTests
	{
		[Fact]
		public void FillFollowsTheRectangleSetAfterAnEarlierFill()
		{
			using (var image = ImagingTestImages.Gray(10, 10))
			{
				var roi = new RectangleRoi(new D2Rectangle(0, 0, 3, 3));
				image.Fill(roi, 200);

				roi.SetRectangle(new D2Rectangle(5, 5, 8, 8));
				image.Fill(roi, 100);

				Assert.Equal(100, ImagingTestImages.Value(image, 6, 6));
				// The first region keeps 200, and (9, 9), outside both regions, keeps the test
				// image's value of 20.
				Assert.Equal(200, ImagingTestImages.Value(image, 2, 2));
				Assert.Equal(20, ImagingTestImages.Value(image, 9, 9));
			}
		}
	}
}
