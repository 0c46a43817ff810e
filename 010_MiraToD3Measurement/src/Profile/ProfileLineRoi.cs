using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面線の位置: an image line (pixel ends) and whether its direction is fixed, i.e. whether
	/// Start and End may be swapped to put the line in order.
	/// </summary>
	public struct ProfileLineRoi
	{
		private LineRoi line;
		private bool fixedDirection;

		public ProfileLineRoi(Point start, Point end, bool fixedDirection)
		{
			this.line = new LineRoi(start, end);
			this.fixedDirection = fixedDirection;
		}

		/// <summary>空の断面線</summary>
		public static ProfileLineRoi Empty => new ProfileLineRoi { line = LineRoi.Empty };

		public Point Start
		{
			get { return line.Start; }
			set { line.Start = value; }
		}

		public Point End
		{
			get { return line.End; }
			set { line.End = value; }
		}

		/// <summary>向きが固定されているとき true</summary>
		public bool FixedDirection
		{
			get { return fixedDirection; }
			set { fixedDirection = value; }
		}

		public bool IsEmpty => line.IsEmpty;

		/// <summary>線の長さ (pixel, 切り捨て)</summary>
		public int Length => line.Length;

		/// <summary>画像上の線</summary>
		public LineRoi Line => line;

		/// <summary>X 方向の幅 (pixel)</summary>
		public int Width => line.Width;

		/// <summary>Y 方向の高さ (pixel)</summary>
		public int Height => line.Height;

		/// <summary>線の中点</summary>
		public Point Center => line.Center;

		public bool IsVertical => line.IsVertical;

		public bool IsHorizontal => line.IsHorizontal;

		public bool IsNear(Point point, Size nearSize) => line.IsNear(point, nearSize);

		public bool IsNearStart(Point point, Size nearSize) => line.IsNearStart(point, nearSize);

		public bool IsNearEnd(Point point, Size nearSize) => line.IsNearEnd(point, nearSize);

		public override bool Equals(object obj)
		{
			return obj is ProfileLineRoi && ((ProfileLineRoi)obj).line.Equals(line) && ((ProfileLineRoi)obj).fixedDirection == fixedDirection;
		}

		public override int GetHashCode()
		{
			return line.GetHashCode() ^ fixedDirection.GetHashCode();
		}
	}
}
