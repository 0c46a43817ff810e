/*
 * Exercises float-backed height and brightness data: building them from unmanaged raw blocks,
 * clipping and resizing by image rectangles, cloning, writing raw or colour-image edits back and
 * analysing them again, and Dib's conversion to 8-bit gray.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class BinDataTests
	{
		/// <summary>Raw float data of width x height with value 10 * y + x.</summary>
		private static MemoryBlock CreateRaw(int width, int height)
		{
			// The block is unmanaged and is filled through Marshal.Copy; for 4 by 2 the rows hold
			// 0..3 and 10..13.
			MemoryBlock block = DibMemoryManager.Allocate((ulong)(width * height * sizeof(float)));
			float[] values = new float[width * height];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = 10 * (i / width) + i % width;
			}
			Marshal.Copy(values, 0, block.Address, values.Length);
			return block;
		}

		/// <summary>
		/// RawData is valid only between RestoreRawData and ReleaseRawData; outside that it reads
		/// as IntPtr.Zero.
		/// </summary>
		private static float[] RawOf(BinFormatHeightData data)
		{
			float[] values = new float[data.DataSize.Width * data.DataSize.Height];
			Marshal.Copy(data.RawData, values, 0, values.Length);
			return values;
		}

		[Fact]
		public void HeightsComeBackFromTheImageAfterClipping()
		{
			// Data 4 x 2 drawn twice as wide: 8 x 2.
			using (BinFormatHeightData data = new BinFormatHeightData(CreateRaw(4, 2), new Size(4, 2), new Size(8, 2)))
			{
				Assert.Equal(0f, data.DataMinValue);
				Assert.Equal(13f, data.DataMaxValue);
				// After construction the raw floats are released and only the analysed values
				// remain.
				Assert.Equal(IntPtr.Zero, data.RawData);

				// The image is twice as wide as the data, so image columns 4..7 are data columns
				// 2..3, which hold 2, 3, 12 and 13.
				using (BinFormatHeightData clip = (BinFormatHeightData)data.GetClippingData(new Rectangle(4, 0, 4, 2)))
				{
					Assert.Equal(new Size(2, 2), clip.DataSize);
					clip.RestoreRawData();
					float[] raw = RawOf(clip);
					Assert.Equal(new[] { 2f, 3f, 12f, 13f }, raw, new ToleranceComparer(0.001f));
					clip.ReleaseRawData();
					Assert.Equal(IntPtr.Zero, clip.RawData);
				}
			}
		}

		[Fact]
		public void ResizeAndCloneKeepTheDataAttributesAndAnalysisFollowsTheRawData()
		{
			using (BinFormatHeightData data = new BinFormatHeightData(CreateRaw(4, 2), new Size(4, 2), new Size(8, 4)))
			{
				using (BinFormatHeightData half = (BinFormatHeightData)data.GetResizeData(new Size(4, 2)))
				{
					// Halving the 8 by 4 image halves the 4 by 2 data to 2 by 1.
					Assert.Equal(new Size(2, 1), half.DataSize);
					Assert.Equal(data.DataCalibration, half.DataCalibration);
				}
				using (BinFormatHeightData copy = (BinFormatHeightData)data.Clone())
				{
					Assert.Equal(new Size(4, 2), copy.DataSize);
					Assert.Equal(13f, copy.DataMaxValue);
					copy.RestoreRawData();
					// Index 7 is row 1, column 3, which holds 13.
					Assert.Equal(13f, RawOf(copy)[7], 2);
					copy.ReleaseRawData();
				}

				// An edit of the raw data (as the data-process filters do) is analysed again.
				data.RestoreRawData();
				Marshal.Copy(new float[] { 100f }, 0, data.RawData, 1);
				// UpdateRawData analyses the edited floats again: 100 becomes the new maximum and
				// reads as height 65535. Image pixel (1, 1) reads it too, since each data point
				// covers 2 by 2 pixels.
				data.UpdateRawData();
				Assert.Equal(100f, data.DataMaxValue);
				Assert.Equal(65535, data.GetHeight(0, 0));
				Assert.Equal(65535, data.GetHeight(1, 1));
			}
		}

		[Fact]
		public void BrightnessClipAndResizeKeepTheValuesOfTheirDataPoints()
		{
			using (BinFormatBrightnessData data = new BinFormatBrightnessData(CreateRaw(4, 2), new Size(4, 2), new Size(8, 4)))
			{
				// 0..13 over 0..255: the value of a data point d is round(d * 255 / 13).
				Func<int, int> value = d => (int)Math.Round(d * 255.0 / 13);
				// Image pixel (4, 2) is data point (2, 1), which holds 12.
				Assert.Equal(value(12), data.GetPixel(4, 2));

				using (BinFormatBrightnessData clip = (BinFormatBrightnessData)data.GetClippingData(new Rectangle(2, 2, 4, 2)))
				{
					// Image columns 2..5 come from data columns 1..2, image rows 2..3 from data row 1.
					Assert.Equal(new Size(2, 1), clip.DataSize);
					// The clipped data keep the 0..13 scale of the full data, so 11 and 12 map as
					// before.
					Assert.Equal(new Size(4, 2), clip.ImageSize);
					Assert.Equal(value(11), clip.GetPixel(0, 0));
					Assert.Equal(value(12), clip.GetPixel(3, 1));
				}
				using (BinFormatBrightnessData half = (BinFormatBrightnessData)data.GetResizeData(new Size(4, 2)))
				{
					Assert.Equal(new Size(2, 1), half.DataSize);
					// Pixel (2, 1) of the half-size image reads the point that held 2, still on
					// the 0..13 scale.
					Assert.Equal(value(2), half.GetPixel(2, 1));
				}
				using (BinFormatBrightnessData copy = (BinFormatBrightnessData)data.Clone())
				{
					Assert.Equal(value(13), copy.GetPixel(7, 3));
				}
			}
		}

		[Fact]
		public void BrightnessWrittenBackFromAnEditedColorImageIsAnalysedAgain()
		{
			using (BinFormatBrightnessData data = new BinFormatBrightnessData(CreateRaw(4, 2), new Size(4, 2), new Size(8, 4)))
			using (Dib image = data.GetColorImage())
			{
				Assert.Equal(ImageTypes.RGB24, image.ImageType);
				// Data point (1, 0) is drawn first at image pixel (2, 0): make it the darkest.
				foreach (Dib.Plane plane in new[] { Dib.Plane.R, Dib.Plane.G, Dib.Plane.B })
				{
					image.SetPixel(2, 0, plane, 0);
				}
				data.CopyFromColorImage(image);
				data.UpdateData();
				// After the write-back, image pixel (3, 1), which shows data point (1, 0), reads
				// 0. The highest point, 13, still reads 255, and 12 keeps its old value.
				Assert.Equal(0, data.GetPixel(3, 1));
				Assert.Equal(255, data.GetPixel(7, 3));
				Assert.Equal((int)Math.Round(12 * 255.0 / 13), data.GetPixel(4, 2));
			}
		}

		[Fact]
		public void GrayEightTakesTheUpperBitsOrTheMeanOfTheColours()
		{
			using (Dib gray16 = new Dib(2, 1, ImageTypes.Gray16))
			using (Dib rgb = new Dib(1, 1, ImageTypes.RGB24))
			{
				gray16.SetPixel(0, 0, Dib.Plane.Gray, 1000);
				gray16.SetPixel(1, 0, Dib.Plane.Gray, 65535);
				rgb.SetPixel(0, 0, Dib.Plane.R, 30);
				rgb.SetPixel(0, 0, Dib.Plane.G, 60);
				rgb.SetPixel(0, 0, Dib.Plane.B, 90);
				using (Dib a = gray16.ToGRAY8())
				using (Dib b = rgb.ToGRAY8())
				{
					Assert.Equal(ImageTypes.Gray8, a.ImageType);
					// Gray16 keeps its upper 8 bits, so 1000 / 256 = 3 and 65535 / 256 = 255;
					// RGB24 takes the mean, (30 + 60 + 90) / 3 = 60.
					Assert.Equal(3, a.GetPixel(0, 0, Dib.Plane.Gray));
					Assert.Equal(255, a.GetPixel(1, 0, Dib.Plane.Gray));
					Assert.Equal(60, b.GetPixel(0, 0, Dib.Plane.Gray));
				}
			}
		}

		/// <summary>
		/// Compares floats within a tolerance. GetHashCode returns 0 for every value, so values
		/// that differ bitwise but lie within the tolerance still reach Equals.
		/// </summary>
		private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<float>
		{
			private readonly float m_tolerance;

			public ToleranceComparer(float tolerance)
			{
				m_tolerance = tolerance;
			}

			public bool Equals(float x, float y)
			{
				return Math.Abs(x - y) <= m_tolerance;
			}

			public int GetHashCode(float obj)
			{
				return 0;
			}
		}
	}
}
