/*
 * Draws an ellipse ROI as an optional fill plus an outline, either at its model size or at a fixed
 * on-screen size. An optional clip release is undone in finally.
 */
using MiraTo.D2Model.Roi;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2Ellipse : D2RoiBase<EllipseRoi>
	{
		private	bool		isDrawSizeFixed		= false;

		public D2Ellipse()
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public bool IsDrawSizeFixed
		{
			get
			{
				return this.isDrawSizeFixed;
			}

			set
			{
				this.isDrawSizeFixed = value;
			}
		}

		public override void Draw( Graphics g, Rectangle clipRect )
		{
			if ( this.Roi == null )
				return;

			// Bounds are computed before the clip is touched, from the same transform used for the
			// pen ratio below.
			RectangleF rect = this.CalculateDrawingBounds(g);

			RectangleF? prevClip = null;
			try
			{
				if( this.Unclip && !g.IsClipEmpty )
				{
					prevClip = g.ClipBounds;
					g.ResetClip();
				}

				if( this.BackColor != Color.Transparent )
				{
					using ( Brush brush = new SolidBrush( this.BackColor ) )
						g.FillEllipse( brush, rect );
				}

				if ( this.Color != this.BackColor && this.Width > 0 )
				{
					Matrix mat = g.Transform;
					// Inverse of the less-zoomed axis scale, so pen width and dashes keep their
					// on-screen size.
					float	ratio = Math.Max( 1.0f / mat.Elements[0], 1.0f / mat.Elements[3] );

					using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
					{
						pen.DashStyle = this.DashStyle;
						D2DrawingUtility.AdjustDashPattern( pen, ratio );

						g.DrawEllipse( pen, rect );
						// Returning inside the try still runs finally, so the clip is restored.
						return;
					}
				}
			}
			finally
			{
				if( prevClip.HasValue )
					g.SetClip( prevClip.Value );
			}
		}

		/// <summary>
		/// When IsDrawSizeFixed is set, the ROI's pixel size is divided by the scale and centred on
		/// the ROI centre. E.g. a 40x20 ROI at scale 2 becomes 20x10 world units, which is 40x20 on
		/// screen. Otherwise the outer rectangle is used as is and scales with zoom.
		/// </summary>
		public RectangleF CalculateDrawingBounds(Graphics g)
		{
			RectangleF bounds = RectangleF.Empty ;

			if(this.IsDrawSizeFixed)
			{
				Rectangle roiBounds = this.Roi.OuterRectangle;
				PointF center = new PointF(roiBounds.X + roiBounds.Width / 2.0f
											,roiBounds.Y + roiBounds.Height / 2.0f);

				Matrix mat = g.Transform;
				float roiWidth = roiBounds.Width / mat.Elements[0];
				float roiHeight = roiBounds.Height / mat.Elements[3];

				bounds = new RectangleF(center.X - roiWidth / 2.0f
										,center.Y - roiHeight / 2.0f
										,roiWidth
										,roiHeight);
			}
			else
				bounds = this.Roi.OuterRectangle;

			return bounds ;
		}
	}
}
