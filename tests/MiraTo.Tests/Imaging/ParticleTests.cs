/*
 * Tests particle extraction on a mask made from a gray test image. ImagingTestImages paints two
 * bright squares (200) on a ground of 20, and Threshold turns that image into a mask.
 * ExtractParticle then reads the mask in three ways: with no region, with a rectangle region, and
 * with a handler. The handler test checks that the mask is already labelled when the handler is
 * called and that a false return ends the search. An all-zero mask must throw rather than return
 * an empty list.
 */
using MiraTo.D2Figure;
using MiraTo.Imaging;
using MiraTo.Imaging.Filter;
using MiraTo.Imaging.Particle;
using Xunit;

namespace MiraTo.Tests
{
	public class ParticleTests
	{
		/// <summary>
		/// Counts its calls and records the mask value at the particle's start point. It returns
		/// false, which the test expects to stop the extraction after the first particle.
		/// </summary>
		class StopAfterFirst : IExtractParticleHandler
		{
			public int Calls;
			public int MarkedPixel;

			public bool Extracted(ExtractParticle sender, Particle particle, VsiImageData maskImage)
			{
				Calls++;
				// The test compares this value with parameters.ExtractLabel, so the particle must
				// be labelled in the mask before the handler runs.
				MarkedPixel = maskImage.GetPixel(particle.StartPoint.X, particle.StartPoint.Y).Red;
				return false;
			}
		}

		static MaskImage Threshold(VsiImageData image)
		{
			var mask = new MaskImage(image.Width, image.Height);
			var parameters = new ThresholdFilterParameters();
			// The ground of 20 falls outside 100 to 255 and the squares of 200 fall inside it, so
			// only the two squares reach the mask.
			parameters.Threshold = new VsRange(100, 255);
			new ThresholdFilter().Do(image, mask, null, parameters);
			return mask;
		}

		[Fact]
		public void ExtractFindsEachParticleWithItsBounds()
		{
			using (var image = ImagingTestImages.Gray(64, 48, new D2Rectangle(4, 4, 13, 13), new D2Rectangle(30, 8, 39, 20)))
			using (var mask = Threshold(image))
			{
				var particles = new ExtractParticle().Extract(mask, (IRoi)null, new ExtractParticleParameters());

				// The two squares do not touch, so each square is one particle.
				Assert.Equal(2, particles.Count);
				VsBounds second = particles[1].Bounds;
				// The square painted at x 30 is expected as the second entry, with bounds equal to
				// the corners given to its D2Rectangle.
				Assert.Equal(new[] { 30, 8, 39, 20 }, new[] { second.Left, second.Top, second.Right, second.Bottom });
			}
		}

		[Fact]
		public void ExtractSearchesOnlyTheRectangleClampedToTheImage()
		{
			using (var image = ImagingTestImages.Gray(64, 48, new D2Rectangle(4, 4, 13, 13), new D2Rectangle(30, 8, 39, 20)))
			using (var mask = Threshold(image))
			{
				// The rectangle reaches past the image on three sides. Clamped to the 64 x 48
				// image, it covers x 0 to 15, which holds the square at x 4 to 13 but not the one
				// at x 30.
				var roi = new RectangleRoi(new D2Rectangle(-10, -10, 15, 100));

				var particles = new ExtractParticle().Extract(mask, roi, new ExtractParticleParameters());

				Assert.Single(particles);
			}
		}

		[Fact]
		public void HandlerSeesTheParticleMarkedAndCanStopTheSearch()
		{
			using (var image = ImagingTestImages.Gray(64, 48, new D2Rectangle(4, 4, 13, 13), new D2Rectangle(30, 8, 39, 20)))
			using (var mask = Threshold(image))
			{
				var handler = new StopAfterFirst();
				var parameters = new ExtractParticleParameters();

				new ExtractParticle().Extract(mask, null, parameters, handler);

				Assert.Equal(1, handler.Calls);
				Assert.Equal(parameters.ExtractLabel, handler.MarkedPixel);
			}
		}

		[Fact]
		public void ExtractOnAnEmptyMaskReportsNoParticle()
		{
			using (var mask = new MaskImage(16, 16))
			{
				mask.Fill(null, 0);

				// An all-zero mask throws VsiException with NoParticle instead of returning an
				// empty list.
				var error = Assert.Throws<VsiException>(() => new ExtractParticle().Extract(mask, (IRoi)null, new ExtractParticleParameters()));
				Assert.Equal(VsiException.Errors.NoParticle, error.Error);
			}
		}
	}
}
