/*
 * A region of interest shaped as an axis-aligned rectangle. It keeps its own copy of the
 * D2Rectangle and listens to its Changed event. Each change raises ChangedRoi through the base
 * class, which also discards the cached mask.
 */
using System;
using MiraTo.D2Figure;
using System.Drawing;

namespace MiraTo.Imaging
{
	public class RectangleRoi : RoiBase
	{
		private D2Rectangle rect = new D2Rectangle();

		public RectangleRoi()
		{
			this.rect.Changed += new EventHandler(rect_Changed);
		}

		public RectangleRoi(RectangleRoi value) : base( value )
		{	
			this.rect = new D2Rectangle( value.rect );
			this.rect.Changed += new EventHandler(rect_Changed);
		}
		
		/// <summary>
		/// The argument is copied, so later edits to the caller's rectangle do not reach this ROI.
		/// </summary>
		public RectangleRoi(D2Rectangle rect)
		{
			this.rect = new D2Rectangle( rect );
			this.rect.Changed += new EventHandler(rect_Changed);
		}
		
		public D2Rectangle Rectangle
		{
			get
			{
				return this.rect;
			}
		}

		public override object Clone()
		{
			return new RectangleRoi( this );
		}
		
		public override D2Rectangle GetOuterRectangle(int w, int h)
		{
			// A clone is returned, so changes to it leave the ROI unchanged.
			return (D2Rectangle)this.rect.Clone();
		}
		
		protected override void CreateMaskImage(Graphics g, Color foreColor)
		{
			using (Brush brush = new SolidBrush(foreColor))
			{
				Rectangle rect = this.rect.Rectangle;
				// GDI+ fills a rectangle of width 5 at x = 10 over columns 10..14 only. Adding 1
				// makes the fill cover 10..15, including the right and bottom edge pixels.
				rect.Width += 1;
				rect.Height += 1;
				g.FillRectangle(brush, rect);
			}
		}

		public void SetRectangle(D2Rectangle rect)
		{
			// The Changed handler is moved to the replacement rectangle, and the cached mask is
			// discarded.
			this.rect.Changed -= new EventHandler(rect_Changed);
			this.rect = new D2Rectangle( rect );
			this.rect.Changed += new EventHandler(rect_Changed);
			this.FireChagnedRoi();
		}
		
		private void rect_Changed(object sender, System.EventArgs e)
		{
			this.FireChagnedRoi();
		}
	}
}
