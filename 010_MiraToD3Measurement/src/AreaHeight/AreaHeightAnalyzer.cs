/*
 * Measures height statistics inside a ROI. The ROI mask is drawn into a bitmap the size of the
 * height image, and the scan covers the image intersected with the X and Y clipping ranges. Each
 * painted pixel allowed by the valid mask adds its height. The sorted heights give max, min, mean,
 * median and deviation, which are returned with the calibration and a clone of the ROI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.AreaHeight
{
	/// <summary>
	/// 領域の高さ計測. The pixels of the ROI mask (fill and outline) that lie in the image, in
	/// the XY clipping area and in the valid mask are measured.
	/// </summary>
	public class AreaHeightAnalyzer
	{
		private readonly D3ViewerData data;
		/// <summary>
		/// Slope 1 in pixels until SetCalibration is called. It is only passed on to the result;
		/// the heights are not converted here.
		/// </summary>
		private Calibration zCalib = new Calibration();

		public AreaHeightAnalyzer(D3ViewerData data)
		{
			this.data = data;
		}

		/// <summary>高さのキャリブレーションを設定する</summary>
		public void SetCalibration(Calibration zCalib)
		{
			this.zCalib = zCalib;
		}

		/// <summary>ROI のマスク (塗りと輪郭) を白、ほかを 0 で描いた画像を作る</summary>
		internal static Bitmap CreateMaskImage(IRoi roi, Size size)
		{
			var image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(image))
			using (var pen = new Pen(Color.White))
			using (var brush = new SolidBrush(Color.White))
			{
				// Every pixel starts as 0 in all ARGB channels, so a pixel the mask paints white
				// reads as a nonzero int.
				g.Clear(Color.FromArgb(0));
				roi.DrawMask(g, pen, brush);
			}
			return image;
		}

		/// <summary>ROI 内の高さの最大・最小・平均・中央値・標準偏差. 画素が無ければ値は NaN.</summary>
		public AreaHeightResult Analyze(IRoi roi)
		{
			var size = data.ModelData.HeightData.ImageSize;
			var area = new Rectangle(Point.Empty, size);
			var clipping = data.ApplicationData.ClippingData;
			if (clipping.ClipX)
			{
				// MaxX is inclusive, hence the +1: with width 100, MinX 10 and MaxX 20 scan x 10
				// to 20. A range outside the image leaves an empty area and NaN results.
				area = Rectangle.FromLTRB(Math.Max(area.Left, clipping.MinX), area.Top, Math.Min(area.Right, clipping.MaxX + 1), area.Bottom);
			}
			if (clipping.ClipY)
			{
				area = Rectangle.FromLTRB(area.Left, Math.Max(area.Top, clipping.MinY), area.Right, Math.Min(area.Bottom, clipping.MaxY + 1));
			}
			var mask = data.ModelData.MaskData;

			var heights = new List<double>();
			using (var image = CreateMaskImage(roi, size))
			{
				var bits = image.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					var row = new int[size.Width];
					for (int y = area.Top; y < area.Bottom; y++)
					{
						// Each 32bpp pixel is one int. The row starts at Scan0 plus Stride times
						// y, and the whole row is copied so x indexes it directly.
						System.Runtime.InteropServices.Marshal.Copy(IntPtr.Add(bits.Scan0, bits.Stride * y), row, 0, size.Width);
						for (int x = area.Left; x < area.Right; x++)
						{
							if (row[x] != 0 && (mask == null || mask.GetValue(x, y)))
							{
								heights.Add(data.ModelData.HeightData.GetHeight(x, y));
							}
						}
					}
				}
				finally
				{
					image.UnlockBits(bits);
				}
			}

			double max = double.NaN, min = double.NaN, mean = double.NaN, median = double.NaN, sd = double.NaN;
			if (heights.Count > 0)
			{
				heights.Sort();
				max = heights[heights.Count - 1];
				min = heights[0];
				mean = heights.Average();
				int n = heights.Count;
				// Example: 1,2,3 gives 2; 1,2,3,4 gives 2.5.
				median = n % 2 == 1 ? heights[n / 2] : (heights[n / 2 - 1] + heights[n / 2]) / 2;
				double m = mean;
				// Population deviation, divided by n: heights 1 and 3 give mean 2 and deviation 1.
				sd = Math.Sqrt(heights.Sum(h => (h - m) * (h - m)) / n);
			}
			// The ROI is cloned so that later edits to the caller's ROI leave the result
			// unchanged.
			return new AreaHeightResult(max, min, mean, median, sd, zCalib, roi.Clone(), area);
		}
	}
}
