using System;
using System.Drawing;

namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 画像の XY 座標系: the image pixel OriginLocation is (0, 0); X grows to the right, and Y
	/// grows downward for TopLeft and upward for BottomLeft.
	/// </summary>
	public class ImageCoordinateData : ICloneable
	{
		public ImageCoordinateData(ImageOrigin origin, Point originLocation)
		{
			Origin = origin;
			OriginLocation = originLocation;
		}

		/// <summary>原点の種類</summary>
		public ImageOrigin Origin { get; set; }

		/// <summary>原点の画像上の位置</summary>
		public Point OriginLocation { get; set; }

		/// <summary>画像の X を座標値にする</summary>
		public int GetCoordinateXValue(int imageX)
		{
			return imageX - OriginLocation.X;
		}

		/// <summary>画像の Y を座標値にする</summary>
		public int GetCoordinateYValue(int imageY)
		{
			return Origin == ImageOrigin.TopLeft ? imageY - OriginLocation.Y : OriginLocation.Y - imageY;
		}

		public Point GetCoordinateValue(int imageX, int imageY)
		{
			return new Point(GetCoordinateXValue(imageX), GetCoordinateYValue(imageY));
		}

		public Point GetCoordinateValue(Point imagePoint)
		{
			return GetCoordinateValue(imagePoint.X, imagePoint.Y);
		}

		/// <summary>座標値の X を画像の X に戻す</summary>
		public int GetImageX(int x)
		{
			return x + OriginLocation.X;
		}

		/// <summary>座標値の Y を画像の Y に戻す</summary>
		public int GetImageY(int y)
		{
			return Origin == ImageOrigin.TopLeft ? y + OriginLocation.Y : OriginLocation.Y - y;
		}

		/// <summary>原点の種類と位置が同じとき true</summary>
		public bool ValueEquals(ImageCoordinateData other)
		{
			return other != null && other.Origin == Origin && other.OriginLocation == OriginLocation;
		}

		public object Clone()
		{
			return new ImageCoordinateData(Origin, OriginLocation);
		}
	}
}
