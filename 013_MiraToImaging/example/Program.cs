/*
 * Round-trips a generated image through VsiImagePersister's SaveByExt and LoadbyExt on .bmp file
 * names. It then derives a mask with ThresholdFilter, prints the bounds of each particle
 * ExtractParticle finds, and writes the mask with the same persister. The using blocks dispose the
 * generated image, the loaded one and the mask.
 */
using System;
using System.IO;
using MiraTo;
using MiraTo.D2Figure;
using MiraTo.Imaging;
using MiraTo.Imaging.Filter;
using MiraTo.Imaging.Particle;
using MiraTo.Imaging.Persister;

namespace ImagingExample
{
	/// <summary>
	/// Writes a gray image with three bright squares, loads it back, thresholds it into a mask,
	/// counts the particles in the mask and saves the mask.
	/// Usage: ImagingExample [folder]   (default: the current folder)
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : ".";
			string sourceFile = Path.Combine(folder, "imaging-example.bmp");
			string resultFile = Path.Combine(folder, "imaging-example-mask.bmp");
			VsiImagePersister persister = new VsiImagePersister();

			using (VsiImageData image = new VsiImageData(64, 48, VsiPixelFormat.Gray8))
			{
				// Background 20 lies below the threshold range set later, and the three
				// rectangles, at 180 to 220, lie inside it.
				image.Fill(null, 20);
				image.Fill(new RectangleRoi(new D2Rectangle(4, 4, 13, 13)), 200);
				image.Fill(new RectangleRoi(new D2Rectangle(30, 8, 39, 20)), 220);
				image.Fill(new RectangleRoi(new D2Rectangle(10, 30, 50, 40)), 180);
				persister.SaveByExt(sourceFile, image);
			}
			Console.WriteLine("wrote  {0}", sourceFile);

			// The image is read back from disk rather than reused, so the threshold runs on what
			// the file holds.
			using (IVsiImage loaded = persister.LoadbyExt(sourceFile))
			using (MaskImage mask = new MaskImage(loaded.Width, loaded.Height))
			{
				Console.WriteLine("loaded {0}x{1}, {2}", loaded.Width, loaded.Height, loaded.PixelFormat);

				ThresholdFilterParameters threshold = new ThresholdFilterParameters();
				threshold.Threshold = new VsRange(100, 255);
				new ThresholdFilter().Do(loaded, mask, null, threshold);

				// Particles are extracted from the mask, not from the gray image.
				var particles = new ExtractParticle().Extract(mask, (IRoi)null, new ExtractParticleParameters());
				Console.WriteLine("particles: {0}", particles.Count);
				foreach (Particle particle in particles)
				{
					VsBounds b = particle.Bounds;
					Console.WriteLine("  ({0},{1})-({2},{3})", b.Left, b.Top, b.Right, b.Bottom);
				}

				persister.SaveByExt(resultFile, mask);
				Console.WriteLine("saved  {0}", resultFile);
			}
			return 0;
		}
	}
}
