/*
 * Draws a circle as an optional filled disc and an outlined ellipse on a Graphics whose transform
 * may be scaled. Pen width and dash lengths are multiplied by the inverse scale, so the stroke
 * keeps its on-screen thickness at any zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2Circle : ID2Model
	{
		private	DashStyle	dashStyle		= DashStyle.Solid;
		private	float[]		dashPattern		= null;
		private Circle		circle;

		private	bool		enabled				= true;
		private Color		color				= Color.White;
		private Color		backColor			= Color.Transparent;
		private	float		width				= 1.0f;

		public D2Circle()
		{
			// Starts from a circle built from zero points; Draw returns early whenever
			// Circle.IsEmpty.
			this.circle		= new Circle( new PointD[0] );
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		public float Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		public DashStyle DashStyle
		{
			get { return this.dashStyle; }
			set { this.dashStyle = value; }
		}

		public float[] DashPattern
		{
			get { return this.dashPattern; }
			set { this.dashPattern = value; }
		}

		public Circle Circle
		{
			get { return this.circle; }
			set { this.circle = value; }
		}

		public void Draw( Graphics g, Rectangle clipRect )
		{
			if( this.circle.IsEmpty )
				return;

			RectangleF rect = new RectangleF( ( float )( this.circle.Center.X - this.circle.Radius ),
											 ( float )( this.circle.Center.Y - this.circle.Radius ),
											 ( float )( this.circle.Radius * 2 ),
											 ( float )( this.circle.Radius * 2 ) );

			// Transparent back colour skips the fill entirely.
			if( this.BackColor != Color.Transparent )
			{
				using( Brush brush = new SolidBrush( this.BackColor ) )
					g.FillEllipse( brush, rect );
			}

			// No outline when its colour equals the fill colour or the width is zero or less.
			if ( this.Color != this.BackColor && this.Width > 0 )
			{
				Matrix mat = g.Transform;
				// Elements[0] and [3] are the X and Y scale; Max uses the less-zoomed axis. E.g.
				// scales 2 and 4 give ratio 0.5, so width 2 becomes 1 world unit, which is 2
				// pixels along X.
				float	ratio = Math.Max( 1.0f / mat.Elements[0], 1.0f / mat.Elements[3] );

				using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
				{
					pen.DashStyle = this.DashStyle;
					// A custom pattern is used only when one is supplied; AdjustDashPattern then
					// scales the dashes by the same ratio as the width.
					if( this.DashStyle == DashStyle.Custom && this.DashPattern != null )
						pen.DashPattern = this.DashPattern;
					D2DrawingUtility.AdjustDashPattern( pen, ratio );

					g.DrawEllipse( pen, rect );
				}
			}
		}
	}
}
