/*
 * Tests VsiImagePersister. A bitmap saved by extension to the temp folder is loaded back and
 * checked, and saves that fail must leave no file. FRN and VK3 saves throw NotSupportedException,
 * and unknown extensions or types throw ArgumentException. It also checks the overlay formats of
 * the old FRN data and that BitmapFilePersister refuses a VsiDib.
 */
using System;
using System.IO;
using MiraTo.D2Figure;
using MiraTo.Imaging;
using MiraTo.Imaging.Persister;
using Xunit;

namespace MiraTo.Tests
{
	public class PersisterTests
	{
		[Fact]
		public void BitmapSavedByExtensionLoadsBackWithItsPixels()
		{
			// A fixed name in the temp folder; the finally block deletes it even when an assert
			// fails.
			string file = Path.Combine(Path.GetTempPath(), "mirato-persister-test.bmp");
			var persister = new VsiImagePersister();
			try
			{
				using (var image = ImagingTestImages.Gray(20, 10, new D2Rectangle(2, 3, 5, 6)))
				{
					persister.SaveByExt(file, image);
				}
				// The source image is already disposed here, so width, height and pixels can only
				// come from the file.
				using (var loaded = persister.LoadbyExt(file))
				{
					Assert.Equal(20, loaded.Width);
					Assert.Equal(10, loaded.Height);
					// (2,6) lies in the painted square (200) and (6,6) in the background (20).
					Assert.Equal(200, ImagingTestImages.Value(loaded, 2, 6));
					Assert.Equal(20, ImagingTestImages.Value(loaded, 6, 6));
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void BitmapThatCannotBeWrittenIsReportedAndNotTakenAsSaved()
		{
			// The test needs this folder to be absent; any exception type counts as the failure
			// report.
			string file = Path.Combine(Path.GetTempPath(), "mirato-persister-missing-folder", "image.bmp");
			var persister = new VsiImagePersister();
			using (var image = ImagingTestImages.Gray(4, 4))
			{
				Assert.ThrowsAny<Exception>(() => persister.SaveByExt(file, image));
			}
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void FrnDataThatCannotBeWrittenIsReportedAndNotTakenAsSaved()
		{
			string file = Path.Combine(Path.GetTempPath(), "mirato-persister-test.frn");
			using (var image = ImagingTestImages.Gray(4, 4))
			using (var data = new FrnDependentData())
			{
				Assert.Throws<NotSupportedException>(() => new VsiImagePersister().SaveByExt(file, image, data));
			}
			// The refused FRN save must not leave even a partial file behind.
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void OldFrnDataTakesEachOverlayInItsOwnPixelFormat()
		{
			using (var data = new FrnOldFileDependentData())
			using (var number = new VsiImageData(4, 4, VsiPixelFormat.Gray16))
			using (var figure = new VsiImageData(4, 4, VsiPixelFormat.Pixel32bppBgra))
			{
				data.NumberImage = number;
				data.FigureImage = figure;
				data.MesFigureImage = figure;
				// The Gray16 and 32-bit images fit their own slots, but the Gray16 image is
				// refused as the binary overlay.
				Assert.Throws<VsiException>(() => data.BinaryImage = number);
			}
		}

		[Fact]
		public void Vk3SaveIsReportedAsNotSupported()
		{
			using (var image = ImagingTestImages.Gray(4, 4))
			{
				Assert.Throws<NotSupportedException>(() => new VsiImagePersister().Save("image.vk3", VsiImageFileType.Vk3, image, null));
			}
		}

		[Fact]
		public void NamesWithoutAPersisterAreRejected()
		{
			var persister = new VsiImagePersister();
			using (var image = ImagingTestImages.Gray(4, 4))
			{
				Assert.Throws<ArgumentException>(() => persister.SaveByExt("image.xyz", image));
				Assert.Throws<ArgumentException>(() => persister.Save("image.ols", VsiImageFileType.Ols, image, null));
			}
			// Tiff maps to ".tif", while Tdv has no extension and yields an empty string.
			Assert.Equal(".tif", VsiImagePersister.GetExtension(VsiImageFileType.Tiff));
			Assert.Equal(string.Empty, VsiImagePersister.GetExtension(VsiImageFileType.Tdv));
		}

		[Fact]
		public void OnlyImagesBackedByNativeImageDataCanBeSaved()
		{
			using (var dib = new VsiDib(4, 4, VsiPixelFormat.Gray8))
			{
				Assert.Throws<NotSupportedException>(() => new BitmapFilePersister().Save("dib.bmp", dib));
			}
		}
	}
}
