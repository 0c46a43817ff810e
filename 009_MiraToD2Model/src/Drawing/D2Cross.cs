/*
 * Draws an X marker made of four lines from an integer centre point to the corners of a box Size
 * pixels across. The box and stroke are divided by the current scale, so the marker keeps a
 * constant on-screen size and thickness at any zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2Cross : ID2Model
	{
		private Size		size;
		private	DashStyle	dashStyle		= DashStyle.Solid;
		private	float[]		dashPattern		= null;
		private Point		point;

		private	bool		enabled			= true;
		private Color		color			= Color.White;
		private	float		width			= 1.0f;

		public D2Cross()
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

		public Point Point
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
			// dx and dy convert one device pixel into world units on each axis; e.g. at scale 2, a
			// Size of 10x10 becomes a 5x5 world box, which renders 10 pixels wide.
			float dx = 1.0f / mat.Elements[0];
			float dy = 1.0f / mat.Elements[3];

			using ( Pen pen = new Pen( this.Color, this.Width * ratio ) )
			{
				pen.DashStyle = this.dashStyle;
				// With Custom style, DashPattern is set as given; unlike D2Circle, the dashes are
				// not multiplied by ratio here.
				if( this.dashStyle == DashStyle.Custom )
					pen.DashPattern = this.dashPattern;

				RectangleF rect = new RectangleF( ( this.point.X - this.size.Width * dx / 2.0f ),
												( this.point.Y - this.size.Height * dy / 2.0f ),
												( this.size.Width * dx ),
												( this.size.Height * dy ) );

				// Each arm starts at the centre, so the four arms together form the X and any dash
				// pattern begins at the centre.
				g.DrawLine( pen, this.point.X, this.point.Y, rect.Left, rect.Top );
				g.DrawLine( pen, this.point.X, this.point.Y, rect.Left, rect.Bottom );
				g.DrawLine( pen, this.point.X, this.point.Y, rect.Right, rect.Top );
				g.DrawLine( pen, this.point.X, this.point.Y, rect.Right, rect.Bottom );
			}
		}
	}
}
