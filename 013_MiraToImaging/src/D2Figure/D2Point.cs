/*
 * Holds an integer point and raises Changed only when its coordinates actually differ. Setting X,
 * Y or VsPoint all go through the VsPoint setter, which returns early on equal values. Point
 * converts the stored value to a GDI+ point.
 */
using System;

namespace MiraTo.D2Figure
{
	/// <summary>
	/// 整数座標の点の図形。座標が変わると Changed が発生します。
	/// </summary>
	public class D2Point
	{
		private VsPoint point;

		public event EventHandler Changed;

		public D2Point()
		{
		}

		public D2Point(int x, int y)
		{
			this.point = new VsPoint(x, y);
		}

		public D2Point(VsPoint point)
		{
			this.point = point;
		}

		public D2Point(D2Point value)
		{
			// Copies the coordinates only, so handlers on value's Changed are not carried over.
			this.point = value.point;
		}

		public int X
		{
			get { return this.point.X; }
			// Routed through VsPoint so that a new X raises Changed once and an unchanged X raises
			// nothing.
			set { this.VsPoint = new VsPoint(value, this.point.Y); }
		}

		public int Y
		{
			get { return this.point.Y; }
			set { this.VsPoint = new VsPoint(this.point.X, value); }
		}

		public VsPoint VsPoint
		{
			get { return this.point; }
			set
			{
				if (this.point.X == value.X && this.point.Y == value.Y)
				{
					return;
				}
				this.point = value;
				if (this.Changed != null)
				{
					this.Changed(this, EventArgs.Empty);
				}
			}
		}

		public System.Drawing.Point Point
		{
			get { return new System.Drawing.Point(this.point.X, this.point.Y); }
		}
	}
}
