/*
 * An integer segment built from two D2Point objects whose Changed events it subscribes to. Any
 * change to either endpoint is raised again as the segment's own Changed.
 */
using System;

namespace MiraTo.D2Figure
{
	/// <summary>
	/// 整数座標の線分の図形。始点、終点が変わると Changed が発生します。
	/// </summary>
	public class D2Segment
	{
		private readonly D2Point start;
		private readonly D2Point end;

		public event EventHandler Changed;

		public D2Segment()
			: this(new D2Point(), new D2Point())
		{
		}

		public D2Segment(D2Segment value)
			: this(new D2Point(value.start), new D2Point(value.end))
		{
		}

		public D2Segment(D2Point start, D2Point end)
		{
			// Points are kept by reference, so a point shared with another segment notifies both
			// segments.
			this.start = start;
			this.end = end;
			this.start.Changed += this.point_Changed;
			this.end.Changed += this.point_Changed;
		}

		public D2Point Start
		{
			get { return this.start; }
		}

		public D2Point End
		{
			get { return this.end; }
		}

		private void point_Changed(object sender, EventArgs e)
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}
	}
}
