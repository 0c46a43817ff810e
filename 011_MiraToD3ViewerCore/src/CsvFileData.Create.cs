/*
 * Turns CSV point data into a 16-bit height image and wraps it as display data. For grid and free
 * data, CreateD3ViewerData calls the CreateHeightData override. That override fills the image and
 * writes the XY step and Z range back through pointers, and CsvD3ViewerDataBuilder.Create then
 * sets the calibrations, offset and origin. CsvHeightFileData builds its image and a mask of empty
 * points itself and then goes through the same Create. Every path takes its Z range from
 * GetHeightRange, turns Z into steps with ToHeight and fills empty pixels with FillEmpty, all with
 * the same hMin and hMax.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// CSV の点データから表示用データを作る処理: 高さは Z の最小から最大を 0～65535 に割り当てた 16 ビット画像です。
	/// </summary>
	public abstract partial class CsvFileData
	{
		public virtual unsafe D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam)
		{
			CsvD3ViewerDataCreateParameter param = (CsvD3ViewerDataCreateParameter)dataCreateParam;
			double xyCalib, hMin, hMax;
			// The override writes the XY step and the Z range into the three locals; no mask is
			// passed here, and XMin and YMin become the origin offsets.
			Dib heightDib = CreateHeightData(param, &xyCalib, &hMin, &hMax);
			return CsvD3ViewerDataBuilder.Create(this, param, heightDib, null, xyCalib, hMin, hMax, XMin, YMin);
		}
	}

	/// <summary>CSV の各形式に共通の、高さ画像から表示用データを組み立てる処理です。</summary>
	internal static class CsvD3ViewerDataBuilder
	{
		/// <summary>
		/// XY の較正値と単位、Z の較正値 ((hMax - hMin) / 65535、平らなら 1) と単位、オフセット (hMin)、
		/// 原点の位置 (CsvFormatDependentData) を設定します。
		/// </summary>
		public static D3ViewerData Create(ID3FileData fileData, CsvD3ViewerDataCreateParameter param, Dib heightDib, MaskData mask, double xyCalib, double hMin, double hMax, double offsetX, double offsetY)
		{
			D3ViewerData data = new D3ViewerData(heightDib.Size, null, heightDib, null, param.D2ImageCreateParam.MaxImageSize, param.D3TextureImageCreateParam.MaxImageSize, true);
			try
			{
				data.FileName = fileData.FileName;
				// With hMin 0 and hMax 65.535 the step is 0.001, so step 65535 reads back as
				// 65.535. For flat data the step is 1, so step 0 still reads back as hMin through
				// Offset.
				double zCalib = (hMax - hMin) / ushort.MaxValue;
				if (zCalib <= 0.0)
				{
					zCalib = 1.0;
				}
				data.ModelData.Calibration = xyCalib;
				data.ModelData.CalibrationUnitString = param.XYUnit;
				data.ModelData.GCalibration = zCalib;
				data.ModelData.GCalibrationUnitString = param.ZUnit;
				data.ModelData.Offset = hMin;
				if (mask != null)
				{
					data.ModelData.MaskData = mask;
				}
				CsvFormatDependentData fdd = new CsvFormatDependentData();
				fdd.OffsetX = offsetX;
				fdd.OffsetY = offsetY;
				data.FormatDependentData = fdd;
			}
			finally
			{
				// EndUpdate runs even when setting a value throws; the exception still reaches the
				// caller.
				data.EndUpdate();
			}
			return data;
		}

		/// <summary>Z を hMin～hMax の 16 ビットの段階値にします (InvertZ なら上下を逆にします)。</summary>
		public static int ToHeight(double z, double hMin, double hMax, bool invertZ)
		{
			// A flat range maps every Z to step 0. Z outside the range is clamped, for example Z
			// 2.5 in 0 to 10 gives ratio 0.25 and step 16384, or 49151 with InvertZ.
			double ratio = (hMax > hMin) ? (z - hMin) / (hMax - hMin) : 0.0;
			ratio = Math.Min(1.0, Math.Max(0.0, ratio));
			if (invertZ)
			{
				ratio = 1.0 - ratio;
			}
			return (int)Math.Round(ratio * ushort.MaxValue);
		}

		/// <summary>
		/// 空の画素 (empty が true) を埋めます: Interpolated は行の前後の値から直線補間 (端は近い方の値)、
		/// LowestValue は最低値 (0)、ManualValue は指定値の段階値です。
		/// </summary>
		public static void FillEmpty(Dib heightDib, bool[,] empty, HeightDataCreateParameter param, double hMin, double hMax)
		{
			int width = heightDib.Width;
			int height = heightDib.Height;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (!empty[x, y])
					{
						continue;
					}
					int value;
					switch (param.EmptyValueMethod)
					{
					case HeightDataEmptyValueMethod.LowestValue:
						value = 0;
						break;
					case HeightDataEmptyValueMethod.ManualValue:
						value = ToHeight(param.EmptyManualValue, hMin, hMax, false);
						break;
					default:
						// Interpolated: the search runs over the empty flags, which are not
						// cleared as pixels are filled. Each empty pixel therefore interpolates
						// between the nearest measured pixels in its row. For example, 100 at x 2
						// and 300 at x 6 give 200 at x 4, with integer division.
						int left = x - 1;
						while (left >= 0 && empty[left, y]) left--;
						int right = x + 1;
						while (right < width && empty[right, y]) right++;
						if (left >= 0 && right < width)
						{
							int a = heightDib.GetPixel(left, y, Dib.Plane.Gray);
							int b = heightDib.GetPixel(right, y, Dib.Plane.Gray);
							value = a + (b - a) * (x - left) / (right - left);
						}
						else if (left >= 0)
						{
							value = heightDib.GetPixel(left, y, Dib.Plane.Gray);
						}
						else if (right < width)
						{
							value = heightDib.GetPixel(right, y, Dib.Plane.Gray);
						}
						else
						{
							// A row with no measured pixel at all gets step 0.
							value = 0;
						}
						break;
					}
					heightDib.SetPixel(x, y, Dib.Plane.Gray, value);
				}
			}
		}

		/// <summary>Z の範囲: ManualValue のときは指定値も含めます。</summary>
		public static void GetHeightRange(ID3FileData fileData, HeightDataCreateParameter param, out double hMin, out double hMax)
		{
			hMin = fileData.ZMin;
			hMax = fileData.ZMax;
			// Widening the range to take in the manual value lets its step fall inside 0 to 65535
			// instead of being clamped to an end.
			if (fileData.HasEmptyPoint && param.EmptyValueMethod == HeightDataEmptyValueMethod.ManualValue)
			{
				hMin = Math.Min(hMin, param.EmptyManualValue);
				hMax = Math.Max(hMax, param.EmptyManualValue);
			}
		}
	}

	partial class CsvGridData
	{
		public override Size CalculateImageSize(double newCalib)
		{
			Size size = Size.Empty;
			// AdjustCalibration works out the image size for this step into size.
			AdjustCalibration(newCalib, ref size);
			return size;
		}

		/// <summary>
		/// 格子を、XY の較正値 (未指定なら読み込んだ値) に合わせた大きさの画像に最近傍で写します。Z の無い点は空として埋めます。
		/// </summary>
		protected override unsafe Dib CreateHeightData(CsvD3ViewerDataCreateParameter dataCreateParam, double* xyCalib, double* hMin, double* hMax)
		{
			double calib = double.IsNaN(dataCreateParam.XYCalibration) ? XYCalibration : dataCreateParam.XYCalibration;
			Size size = Size.Empty;
			*xyCalib = AdjustCalibration(calib, ref size);
			double min, max;
			CsvD3ViewerDataBuilder.GetHeightRange(this, dataCreateParam.HeightDataCreateParam, out min, out max);
			*hMin = min;
			*hMax = max;
			Dib dib = new Dib(size, ImageTypes.Gray16);
			bool[,] empty = new bool[size.Width, size.Height];
			bool anyEmpty = false;
			for (int y = 0; y < size.Height; y++)
			{
				// Image rows are spread evenly over the grid rows so that the first and last rows
				// meet. For example, 5 image rows over 3 grid rows take grid rows 0, 0, 1, 2, 2,
				// since Math.Round rounds halves to even.
				int sy = (size.Height > 1) ? (int)Math.Round((double)y * (YPointCount - 1) / (size.Height - 1)) : 0;
				// InvertY reads the grid from its last row upwards.
				int row = dataCreateParam.InvertY ? YPointCount - 1 - sy : sy;
				for (int x = 0; x < size.Width; x++)
				{
					int sx = (size.Width > 1) ? (int)Math.Round((double)x * (XPointCount - 1) / (size.Width - 1)) : 0;
					double z = GetPoint(sx, row).Z;
					// A grid point without Z is left at 0 in the image and flagged for FillEmpty.
					if (double.IsNaN(z))
					{
						empty[x, y] = true;
						anyEmpty = true;
					}
					else
					{
						dib.SetPixel(x, y, Dib.Plane.Gray, CsvD3ViewerDataBuilder.ToHeight(z, min, max, dataCreateParam.InvertZ));
					}
				}
			}
			if (anyEmpty)
			{
				CsvD3ViewerDataBuilder.FillEmpty(dib, empty, dataCreateParam.HeightDataCreateParam, min, max);
			}
			return dib;
		}
	}

	partial class CsvFreeData
	{
		/// <summary>X・Y の範囲を較正値の間隔で区切った画素数です (Module1.CalculateImageSize)。</summary>
		public override unsafe Size CalculateImageSize(double newCalib)
		{
			int width, height;
			Module1.CalculateImageSize(XSize, YSize, newCalib, &width, &height);
			return new Size(width, height);
		}

		/// <summary>
		/// 散らばった点を画素に振り分け (同じ画素の点は平均)、点の無い画素を空として埋めます。
		/// </summary>
		protected override unsafe Dib CreateHeightData(CsvD3ViewerDataCreateParameter dataCreateParam, double* xyCalib, double* hMin, double* hMax)
		{
			double calib = double.IsNaN(dataCreateParam.XYCalibration) ? XYCalibration : dataCreateParam.XYCalibration;
			Size size = CalculateImageSize(calib);
			*xyCalib = calib;
			double min, max;
			CsvD3ViewerDataBuilder.GetHeightRange(this, dataCreateParam.HeightDataCreateParam, out min, out max);
			*hMin = min;
			*hMax = max;
			double[,] sum = new double[size.Width, size.Height];
			int[,] count = new int[size.Width, size.Height];
			// The smaller end is taken so that the pixel indices start at 0 whichever of XMin and
			// XMax is larger.
			double xMin = Math.Min(XMin, XMax);
			double yMin = Math.Min(YMin, YMax);
			foreach (Point3D point in m_points)
			{
				// A point goes to the nearest pixel, for example X 1.26 from 1.0 at a step of 0.1
				// gives 2.6, so column 3.
				int x = (int)Math.Round((point.X - xMin) / calib);
				int y = (int)Math.Round((point.Y - yMin) / calib);
				if (dataCreateParam.InvertY)
				{
					y = size.Height - 1 - y;
				}
				// Points whose rounded pixel falls outside the image are dropped.
				if (x < 0 || y < 0 || x >= size.Width || y >= size.Height)
				{
					continue;
				}
				// Several points in one pixel are averaged through this sum and count before
				// conversion to a step.
				sum[x, y] += point.Z;
				count[x, y]++;
			}
			Dib dib = new Dib(size, ImageTypes.Gray16);
			bool[,] empty = new bool[size.Width, size.Height];
			bool anyEmpty = false;
			for (int y = 0; y < size.Height; y++)
			{
				for (int x = 0; x < size.Width; x++)
				{
					// A pixel that got no point is empty and is filled afterwards.
					if (count[x, y] == 0)
					{
						empty[x, y] = true;
						anyEmpty = true;
						continue;
					}
					dib.SetPixel(x, y, Dib.Plane.Gray, CsvD3ViewerDataBuilder.ToHeight(sum[x, y] / count[x, y], min, max, dataCreateParam.InvertZ));
				}
			}
			if (anyEmpty)
			{
				CsvD3ViewerDataBuilder.FillEmpty(dib, empty, dataCreateParam.HeightDataCreateParam, min, max);
			}
			return dib;
		}
	}

	public partial class CsvHeightFileData
	{
		/// <summary>
		/// 高さの格子をそのまま画素にします。空の点 (NaN) はマスクで無効にし、値は空の扱いの指定で埋めます。
		/// </summary>
		public virtual D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam)
		{
			CsvD3ViewerDataCreateParameter param = (CsvD3ViewerDataCreateParameter)dataCreateParam;
			Size size = ImageSize;
			double min, max;
			CsvD3ViewerDataBuilder.GetHeightRange(this, param.HeightDataCreateParam, out min, out max);
			Dib dib = new Dib(size, ImageTypes.Gray16);
			bool[,] empty = new bool[size.Width, size.Height];
			MaskData mask = null;
			for (int y = 0; y < size.Height; y++)
			{
				// With InvertY the image's first row is the last row of the height list.
				List<float> row = m_heightData[param.InvertY ? size.Height - 1 - y : y];
				for (int x = 0; x < size.Width; x++)
				{
					float z = row[x];
					if (float.IsNaN(z))
					{
						empty[x, y] = true;
						if (mask == null)
						{
							// The mask is created only at the first empty point, all valid, so a
							// non-null mask also tells that there is something to fill.
							mask = new MaskData(size.Width, size.Height, true);
						}
						// The empty point is filled below but stays invalid in the mask passed to
						// Create.
						mask.SetValue(x, y, false);
					}
					else
					{
						dib.SetPixel(x, y, Dib.Plane.Gray, CsvD3ViewerDataBuilder.ToHeight(z, min, max, param.InvertZ));
					}
				}
			}
			if (mask != null)
			{
				CsvD3ViewerDataBuilder.FillEmpty(dib, empty, param.HeightDataCreateParam, min, max);
			}
			// The XY step given in the parameter wins unless it is NaN, and the origin offsets are
			// 0 for this format.
			double xyCalib = double.IsNaN(param.XYCalibration) ? XYCalibration : param.XYCalibration;
			return CsvD3ViewerDataBuilder.Create(this, param, dib, mask, xyCalib, min, max, 0.0, 0.0);
		}
	}
}
