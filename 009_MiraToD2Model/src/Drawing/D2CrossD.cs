/*
 * Draws an X marker centred on a double-precision point, with four lines to the corners of a box
 * Size pixels across. The box and stroke are divided by the current scale to keep a constant
 * on-screen size at any zoom. Arithmetic is done in double and narrowed to float for GDI+.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2CrossD : ID2Model
	{
		private Size		size;
		private	DashStyle	dashStyle		= DashStyle.Solid;
		private	float[]		dashPattern		= null;
		private PointD		point;

		private	bool		enabled			= true;
		private Color		color			= Color.White;
		private	float		width			= 1.0f;

		public D2CrossD()
		{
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

		public PointD Point
		{
			get { return this.point; }
			set { this.point = value; }
		}

		public Size Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		public void Draw( Graphics g, Rectangle clipRect )
		{
			// A marker with Color.Empty draws nothing.
			if( this.Color == Color.Empty )
				return;

			Matrix mat = g.Transform;
			float ratio = Math.Max( 1.0f / mat.Elements[0], 1.0f / mat.Elements[3] );
			// One device pixel in world units per axis; at scale 4, a 12-pixel Size becomes 3
			// world units.
			float dx = 1.0f / mat.Elements[0];
			float dy = 1.0f / mat.Elements[3];

			using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
			{
				pen.DashStyle = this.dashStyle;
				// Custom style takes DashPattern as given; the dashes are not scaled by ratio.
				if( this.dashStyle == DashStyle.Custom )
					pen.DashPattern = this.dashPattern;

				// Computed in double around the PointD centre, then cast to float because the GDI+
				// drawing calls take float coordinates.
				RectangleF rect = new RectangleF( ( float )( this.point.X - this.size.Width * dx / 2.0f ),
												( float )( this.point.Y - this.size.Height * dy / 2.0f ),
												( float )( this.size.Width * dx ),
												( float )( this.size.Height * dy ) );

				// Four arms from the centre to each corner form the X.
				g.DrawLine( pen, ( float )this.point.X, ( float )this.point.Y, rect.Left, rect.Top );
				g.DrawLine( pen, ( float )this.point.X, ( float )this.point.Y, rect.Left, rect.Bottom );
				g.DrawLine( pen, ( float )this.point.X, ( float )this.point.Y, rect.Right, rect.Top );
				g.DrawLine( pen, ( float )this.point.X, ( float )this.point.Y, rect.Right, rect.Bottom );
			}
		}
	}
}
