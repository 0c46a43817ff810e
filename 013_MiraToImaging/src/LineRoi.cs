/*
 * A region of interest defined by one line segment. Its mask is the segment drawn with a one-pixel
 * pen. Any change to the segment raises the base ChangedRoi event, which also discards the cached
 * mask.
 */
using System;
using MiraTo.D2Figure;
using System.Drawing;

namespace MiraTo.Imaging
{
	public class LineRoi : RoiBase
	{
		private D2Segment segment = new D2Segment();

		public LineRoi()
		{
			this.segment.Changed += new EventHandler(segment_Changed);
		}
		
		/// <summary>
		/// The segment is deep-copied and this instance subscribes its own handler, so a clone and
		/// its source never see each other's edits.
		/// </summary>
		public LineRoi( LineRoi value ) :base( value )
		{
			this.segment = new D2Segment( value.segment );
			this.segment.Changed += new EventHandler(segment_Changed);
		}

		public D2Segment Segment
		{
			get
			{
				return this.segment;
			}
		}

		public override object Clone()
		{
			return new LineRoi( this );
		}

		/// <summary>
		/// The bounding rectangle spans the segment's endpoints. The w and h arguments are ignored.
		/// </summary>
		public override D2Rectangle GetOuterRectangle(int w, int h)
		{
			return new D2Rectangle(this.segment.Start, this.segment.End);
		}
		
		protected override void CreateMaskImage(System.Drawing.Graphics g, System.Drawing.Color foreColor)
		{
			using (System.Drawing.Pen pen = new System.Drawing.Pen(foreColor))
			{
				g.DrawLine(pen, this.segment.Start.Point, this.segment.End.Point);
			}
		}

		private void segment_Changed(object sender, EventArgs e)
		{
			this.FireChagnedRoi();
		}
	}
}
