using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Utility
{
	/// <summary>
	/// 3Dビューアデータ (D3ViewerData) の画素・高さ・クリッピングについての処理です。
	/// </summary>
	public static class D3ViewerUtility
	{
		/// <summary>
		/// 画素位置が画像の内側にあるか
		/// </summary>
		public static bool IsValidPoint(D3ViewerData data, Point point)
		{
			return point.X >= 0 && point.Y >= 0
				&& point.X < data.ModelData.ImageWidth && point.Y < data.ModelData.ImageHeight;
		}

		/// <summary>
		/// 画素位置が画像の内側にあり、マスクがあればその有効画素であるか
		/// </summary>
		public static bool IsValidData(D3ViewerData data, Point point)
		{
			if (!IsValidPoint(data, point))
			{
				return false;
			}
			MaskData mask = data.ModelData.MaskData;
			return mask == null || mask.GetValue(point.X, point.Y);
		}

		/// <summary>
		/// 画素位置が XY クリッピングの範囲内にあり、Z クリッピング中はその高さが Z の範囲内にあるか
		/// </summary>
		public static bool IsPointInClippingArea(D3ViewerData data, Point point)
		{
			D3ViewerClippingData clipping = data.ApplicationData.ClippingData;
			if (clipping.ClipX && (point.X < clipping.MinX || point.X > clipping.MaxX))
			{
				return false;
			}
			if (clipping.ClipY && (point.Y < clipping.MinY || point.Y > clipping.MaxY))
			{
				return false;
			}
			if (clipping.ClipZ && IsValidPoint(data, point))
			{
				int height = data.ModelData.HeightData.GetHeight(point);
				if (height < clipping.MinZ || height > clipping.MaxZ)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 中心と大きさで指定した矩形 (画像内に限る) の有効画素の平均の高さ。有効画素がなければ中心の高さ。
		/// </summary>
		public static int GetAverageHeight(D3ViewerData data, Point center, Size size)
		{
			Rectangle rect = new Rectangle(center.X - size.Width / 2, center.Y - size.Height / 2,
				Math.Max(size.Width, 1), Math.Max(size.Height, 1));
			rect.Intersect(new Rectangle(Point.Empty, data.ModelData.ImageSize));
			HeightData heightData = data.ModelData.HeightData;
			long sum = 0;
			int count = 0;
			for (int y = rect.Top; y < rect.Bottom; y++)
			{
				for (int x = rect.Left; x < rect.Right; x++)
				{
					if (IsValidData(data, new Point(x, y)))
					{
						sum += heightData.GetHeight(x, y);
						count++;
					}
				}
			}
			if (count == 0)
			{
				return heightData.GetHeight(center);
			}
			return (int)Math.Round((double)sum / count, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// 有効画素の高さ (生値) の最小値と最大値。有効画素がなければ高さの全範囲。
		/// </summary>
		public static void GetExistHeight(D3ViewerData data, out int min, out int max)
		{
			HeightData heightData = data.ModelData.HeightData;
			int width = data.ModelData.ImageWidth;
			int height = data.ModelData.ImageHeight;
			MaskData mask = data.ModelData.MaskData;
			min = int.MaxValue;
			max = int.MinValue;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (mask != null && !mask.GetValue(x, y))
					{
						continue;
					}
					int h = heightData.GetHeight(x, y);
					if (h < min)
					{
						min = h;
					}
					if (h > max)
					{
						max = h;
					}
				}
			}
			if (min > max)
			{
				min = HeightData.MinValue;
				max = HeightData.MaxValue;
			}
		}

		/// <summary>
		/// 画面上の位置にある点のモデル座標 (X,Y は画素位置、Z は高さの生値)
		/// </summary>
		public static Point3 GetModelPosition(Point screenPoint, D3ViewerControl control)
		{
			IRenderer renderer = control.Renderer;
			return renderer.D3ToModel(renderer.GetD3Position(screenPoint));
		}

		/// <summary>
		/// Z クリッピングを有効画素の高さの範囲にします。
		/// </summary>
		/// <returns>クリッピングが変わったか</returns>
		public static bool ClipZAxisRange(D3ViewerData data)
		{
			int min, max;
			GetExistHeight(data, out min, out max);
			return SetZClipping(data, min, max);
		}

		/// <summary>
		/// Z クリッピングを高さ (キャリブレーション値) の範囲にします。
		/// </summary>
		/// <returns>クリッピングが変わったか</returns>
		public static bool ClipZAxisRange(D3ViewerData data, double bottom, double top)
		{
			D3ViewerModelData model = data.ModelData;
			Calibration zCalib = new Calibration(model.GCalibration, model.Offset, model.GCalibrationUnit);
			double z1 = zCalib.CalcOriginalValueD(bottom);
			double z2 = zCalib.CalcOriginalValueD(top);
			int min = (int)Math.Round(Math.Max(Math.Min(Math.Min(z1, z2), HeightData.MaxValue), HeightData.MinValue), MidpointRounding.AwayFromZero);
			int max = (int)Math.Round(Math.Max(Math.Min(Math.Max(z1, z2), HeightData.MaxValue), HeightData.MinValue), MidpointRounding.AwayFromZero);
			return SetZClipping(data, min, max);
		}

		private static bool SetZClipping(D3ViewerData data, int min, int max)
		{
			D3ViewerClippingData clipping = data.ApplicationData.ClippingData;
			if (clipping.ClipZ && clipping.MinZ == min && clipping.MaxZ == max)
			{
				return false;
			}
			clipping.SetZClipping(min, max);
			return true;
		}
	}
}
