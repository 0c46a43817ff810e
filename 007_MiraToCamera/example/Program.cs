using System;
using MiraTo;
using MiraTo.Camera;
using MiraTo.Imaging;
using MiraTo.Imaging.Persister;

namespace CameraExample
{
	/// <summary>
	/// Attaches the camera named by a camera information file, reads its frame size, grabs one
	/// frame and saves it as a bitmap.
	/// Usage: CameraExample [camera-info-file] [output.bmp]
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			string infoFile = args.Length > 0 ? args[0] : "camera.ini";
			string outputFile = args.Length > 1 ? args[1] : "camera-example.bmp";

			using (VsCamera camera = new VsCamera())
			{
				if (!camera.Attach(infoFile))
				{
					Console.WriteLine("no camera attached from {0}", infoFile);
					return 1;
				}
				Console.WriteLine("camera connected: {0}", camera.IsConnecting);

				int width, height;
				VsiPixelFormat format;
				if (!camera.GetOneShotSize(out width, out height, out format))
				{
					Console.WriteLine("the camera reports no frame size");
					return 1;
				}
				Console.WriteLine("frame {0}x{1}, {2}", width, height, format);

				using (VsiImageData image = new VsiImageData(width, height, format))
				{
					if (!camera.CaptureOneShot(image))
					{
						Console.WriteLine("capture failed");
						return 1;
					}
					new VsiImagePersister().SaveByExt(outputFile, image);
					Console.WriteLine("saved {0}", outputFile);
				}
			}
			return 0;
		}
	}
}
