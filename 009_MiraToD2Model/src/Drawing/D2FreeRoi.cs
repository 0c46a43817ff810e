/*
 * Draws a free-form ROI from its vertex list, either as a closed polygon with optional fill and
 * outline or as an open polyline. With fewer than two vertices nothing is drawn. Pen width and
 * dashes are scaled by the inverse zoom ratio.
 */
using MiraTo.D2Model.Roi;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2FreeRoi : D2RoiBase<FreeRoi>
	{
		public D2FreeRoi()
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void Draw( Graphics g, Rectangle clipRect )
		{
			if ( this.Roi == null )
				return;

			Point[] points = this.Roi.Vertexes;
			if ( points.Length < 2 )
				return;

			RectangleF? prevClip = null;
			try
			{
				if( this.Unclip && !g.IsClipEmpty )
				{
					prevClip = g.ClipBounds;
					g.ResetClip();
				}

				Matrix mat = g.Transform;
				float	ratio = Math.Max( 1.0f / mat.Elements[0], 1.0f / mat.Elements[3] );

				// A closed ROI is filled and outlined as a polygon; an open one gets only line
				// segments.
				if ( this.Roi.Closed )
				{
					if( this.BackColor != Color.Transparent )
					{
						using ( Brush brush = new SolidBrush( this.BackColor ) )
							g.FillPolygon( brush, points );
					}

					// The outline is skipped when its colour matches the fill or its width is zero
					// or less.
					if ( this.Color != this.BackColor && this.Width > 0 )
					{
						using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
						{
							pen.DashStyle = this.DashStyle;
							D2DrawingUtility.AdjustDashPattern( pen, ratio );

							g.DrawPolygon( pen, points );
							return;
						}
					}
				}
				else if ( this.Width > 0 )
				{
					using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
					{
						pen.DashStyle = this.DashStyle;
						D2DrawingUtility.AdjustDashPattern( pen, ratio );

						// n vertices give n−1 segments; e.g. 4 vertices give 3 lines, and the last
						// vertex is not joined back to the first.
						for ( int i = 0; i < points.Length - 1; i++ )
							g.DrawLine( pen, points[i], points[i + 1] );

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
	}
}
