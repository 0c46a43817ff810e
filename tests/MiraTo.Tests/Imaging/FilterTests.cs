/*
 * Tests the imaging filters on gray images from ImagingTestImages, which paints squares of 200 on
 * a background of 20. ThresholdFilter writes a mask from the pixels whose value lies in a range,
 * with and without a region of interest. Its range is checked against the image depth. The shared
 * size and parameter checks are run through MaxFilter.
 */
using System;
using MiraTo.D2Figure;
using MiraTo.Imaging;
using MiraTo.Imaging.Filter;
using Xunit;

namespace MiraTo.Tests
{
	public class FilterTests
	{
		/// <summary>
		/// Wraps lo and hi in a VsRange as the threshold; each test builds its own parameters.
		/// </summary>
		static ThresholdFilterParameters Range(int lo, int hi)
		{
			var parameters = new ThresholdFilterParameters();
			parameters.Threshold = new VsRange(lo, hi);
			return parameters;
		}

		[Fact]
		public void ThresholdTurnsPixelsInRangeIntoTheMask()
		{
			using (var image = ImagingTestImages.Gray(32, 24, new D2Rectangle(4, 4, 9, 9)))
			using (var mask = new MaskImage(32, 24))
			{
				new ThresholdFilter().Do(image, mask, null, Range(100, 255));

				// The range 100 to 255 takes the painted 200 but not the 20 background, so a pixel
				// of the square becomes 255 and one outside stays 0.
				Assert.Equal(255, ImagingTestImages.Value(mask, 4, 9));
				Assert.Equal(0, ImagingTestImages.Value(mask, 10, 9));
			}
		}

		[Fact]
		public void ThresholdClearsPixelsOutsideANonRectangularRoi()
		{
			// The whole image is painted 200, so only the line ROI decides which mask pixels are
			// set.
			using (var image = ImagingTestImages.Gray(32, 24, new D2Rectangle(0, 0, 31, 23)))
			using (var mask = new MaskImage(32, 24))
			{
				var line = new LineRoi();
				line.Segment.Start.VsPoint = new VsPoint(0, 0);
				line.Segment.End.VsPoint = new VsPoint(9, 9);

				new ThresholdFilter().Do(image, mask, line, Range(100, 255));

				// (5,5) lies on the diagonal from (0,0) to (9,9) and (5,0) does not, so an
				// in-range pixel off the ROI is cleared.
				Assert.Equal(255, ImagingTestImages.Value(mask, 5, 5));
				Assert.Equal(0, ImagingTestImages.Value(mask, 5, 0));
			}
		}

		[Fact]
		public void ThresholdRejectsAnUnindexedDestination()
		{
			using (var image = ImagingTestImages.Gray(8, 8))
			using (var gray = ImagingTestImages.Gray(8, 8))
			{
				// A second gray image is not a MaskImage, so it is refused as the destination.
				Assert.Throws<ArgumentException>(() => new ThresholdFilter().Do(image, gray, null, Range(0, 255)));
			}
		}

		[Fact]
		public void ThresholdRangeMustBeOrderedAndWithinTheImageDepth()
		{
			using (var image = ImagingTestImages.Gray(8, 8))
			{
				// Equal bounds pass, reversed bounds fail, and 256 is past what an 8-bit image can
				// hold.
				Assert.True(Range(50, 50).Validate(image));
				Assert.False(Range(60, 50).Validate(image));
				Assert.False(Range(0, 256).Validate(image));
			}
		}

		[Fact]
		public void FilterBaseRejectsInvalidParametersAndMismatchedSizes()
		{
			using (var src = ImagingTestImages.Gray(8, 8))
			using (var dest = ImagingTestImages.Gray(8, 8))
			using (var other = ImagingTestImages.Gray(9, 8))
			{
				var wrongSize = new FilterParameters();
				wrongSize.Size = (VsiFilterSize)99;
				var error = Assert.Throws<VsiException>(() => new MaxFilter().Do(src, dest, null, wrongSize));
				Assert.Equal(VsiException.Errors.Filter_InvalidParameter, error.Error);

				// Default parameters pass, so the 9-wide destination fails on its size alone.
				Assert.Throws<ArgumentException>(() => new MaxFilter().Do(src, other, null, new FilterParameters()));
			}
		}

		[Fact]
		public void XDilateOnValueLeavesTheRepeatCount()
		{
			var parameters = new XDilateFilterParameter();
			parameters.NumberOfTimes = 3;
			parameters.MaskOnValue = 255;

			Assert.Equal(3, parameters.NumberOfTimes);
			Assert.Equal(255, parameters.MaskOnValue);
		}
	}
}
