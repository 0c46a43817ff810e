using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.SurfaceRoughness
{
	/// <summary>
	/// 面粗さ解析. The heights of the ROI's outer rectangle (in nm) are filtered with the spline
	/// filters: the S-filter removes wavelengths shorter than sFilter, the L-filter those longer
	/// than lFilter (both in nm; NaN or 0 leaves that filter out). The parameters are taken over
	/// the ROI mask pixels that are valid, from the heights less their mean.
	/// </summary>
	public class SurfaceRoughnessAnalyzer
	{
		private readonly D3ViewerData data;
		private Calibration xyCalib = new Calibration();
		private Calibration zCalib = new Calibration();

		public SurfaceRoughnessAnalyzer(D3ViewerData data)
		{
			this.data = data;
		}

		/// <summary>XY・Z のキャリブレーションを設定する</summary>
		public void SetCalibration(Calibration xyCalib, Calibration zCalib)
		{
			this.xyCalib = xyCalib;
			this.zCalib = zCalib;
		}

		/// <summary>
		/// 解析せずに、フィルタ値だけの結果を作る (パラメータは NaN)
		/// </summary>
		public SurfaceRoughnessResult CalculateFilter(IRoi roi, double sFilter, double lFilter)
		{
			return new SurfaceRoughnessResult(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
				sFilter, lFilter, sFilter, lFilter, roi.Clone());
		}

		/// <summary>
		/// ROI の面粗さ (Sq, Ssk, Sku, Sp, Sv, Sz, Sa [nm]) を求める. 画素が無ければ値は NaN.
		/// </summary>
		public SurfaceRoughnessResult Analyze(IRoi roi, double sFilter, double lFilter)
		{
			var image = new Rectangle(Point.Empty, data.ModelData.HeightData.ImageSize);
			var area = Rectangle.Intersect(roi.OuterRectangle, image);
			if (area.Width <= 0 || area.Height <= 0)
			{
				return CalculateFilter(roi, sFilter, lFilter);
			}

			var grid = new double[area.Height][];
			for (int y = 0; y < area.Height; y++)
			{
				grid[y] = new double[area.Width];
				for (int x = 0; x < area.Width; x++)
				{
					double h = zCalib.GetCalibValue(data.ModelData.HeightData.GetHeight(area.Left + x, area.Top + y));
					grid[y][x] = Calibration.Convert(h, zCalib.Unit, CalibrationUnit.nm);
				}
			}
			double pitch = Calibration.Convert(xyCalib.Slope, xyCalib.Unit, CalibrationUnit.nm);
			var surface = SplineFilter.DoLowPass(grid, sFilter, sFilter, pitch);
			// The high pass is the data less its low pass, so without an L-filter it is skipped
			// (it would leave nothing).
			if (lFilter > 0)
			{
				surface = SplineFilter.DoHighPass(surface, lFilter, lFilter, pitch);
			}

			var z = new List<double>();
			var mask = data.ModelData.MaskData;
			using (var bmp = AreaHeight.AreaHeightAnalyzer.CreateMaskImage(roi, image.Size))
			{
				for (int y = 0; y < area.Height; y++)
				{
					for (int x = 0; x < area.Width; x++)
					{
						int ix = area.Left + x, iy = area.Top + y;
						if (bmp.GetPixel(ix, iy).ToArgb() != 0 && (mask == null || mask.GetValue(ix, iy)))
						{
							z.Add(surface[y][x]);
						}
					}
				}
			}

			double sq = double.NaN, ssk = double.NaN, sku = double.NaN, sp = double.NaN, sv = double.NaN, sz = double.NaN, sa = double.NaN;
			if (z.Count > 0)
			{
				double mean = z.Average();
				var d = z.Select(v => v - mean).ToArray();
				sq = Math.Sqrt(d.Average(v => v * v));
				ssk = d.Average(v => v * v * v) / (sq * sq * sq);
				sku = d.Average(v => v * v * v * v) / (sq * sq * sq * sq);
				sp = d.Max();
				sv = -d.Min();
				sz = sp + sv;
				sa = d.Average(v => Math.Abs(v));
			}
			return new SurfaceRoughnessResult(sq, ssk, sku, sp, sv, sz, sa, sFilter, lFilter, sFilter, lFilter, roi.Clone());
		}
	}
}
