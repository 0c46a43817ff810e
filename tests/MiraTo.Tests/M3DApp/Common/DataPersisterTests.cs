/*
 * Checks the persisters that move height, mask and brightness data out to a temporary file and
 * back. Export writes the file, Import builds new data from it, and Dispose deletes the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.DataPersister;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class DataPersisterTests
	{
		[Fact]
		public void HeightsComeBackFromTheTemporaryFileAndTheFileGoesOnDispose()
		{
			// Each height is 1000 * y + x, so a value names its own pixel: (4, 2) holds 2004.
			var dib = new Dib(5, 3, ImageTypes.Gray16);
			for (int y = 0; y < 3; y++)
				for (int x = 0; x < 5; x++)
					dib.SetPixel(x, y, Dib.Plane.Gray, 1000 * y + x);
			var persister = new HeightDataPersister();
			// Import before any Export has no file to read and throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => persister.Import());

			persister.Export(new BinFormatHeightData(dib, new Size(5, 3), 0.5f, -1f, 2f));
			string file = persister.ExportFilePath;
			Assert.True(File.Exists(file));
			var back = (BinFormatHeightData)persister.Import();
			Assert.Equal(new Size(5, 3), back.ImageSize);
			Assert.Equal(2004, back.GetHeight(4, 2));
			Assert.Equal(1001, back.GetHeight(1, 1));
			Assert.Equal(0.5f, back.DataCalibration);

			// Dispose removes the exported file, so the path taken before it no longer exists.
			persister.Dispose();
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void MaskBitsAndBinaryBrightnessComeBackAsExported()
		{
			// Only two corner bits are set, so the neighbouring false bits show that set bits do
			// not spread to other pixels.
			var mask = new MaskData(11, 2, false);
			mask.SetValue(0, 0, true);
			mask.SetValue(10, 1, true);
			using (var persister = new MaskDataPersister())
			{
				persister.Export(mask);
				var back = persister.Import();
				Assert.True(back.GetValue(0, 0));
				Assert.True(back.GetValue(10, 1));
				Assert.False(back.GetValue(9, 1));
				Assert.False(back.GetValue(1, 0));
			}

			var brightness = new BinFormatBrightnessData(new Size(70, 70), new Size(70, 70));
			var bytes = new byte[brightness.ByteCount];
			// i * 7 wraps at 256 into a varied byte pattern, so any shifted or dropped byte
			// changes the comparison.
			for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)(i * 7);
			// The data lives in an unmanaged buffer, so it is filled and read through
			// Marshal.Copy.
			Marshal.Copy(bytes, 0, brightness.Data, bytes.Length);
			using (var persister = new BrightnessDataPersister())
			{
				persister.Export(brightness);
				var back = (BinFormatBrightnessData)persister.Import();
				var read = new byte[back.ByteCount];
				Marshal.Copy(back.Data, read, 0, read.Length);
				// The image comes back byte for byte.
				Assert.Equal(bytes, read);
			}
		}
	}
}
