/*
 * Draws a plus-shaped cross centred on Point whose arms span Size in device pixels at any zoom. As
 * in the line models, the pen width is divided by the transform's scale, and Unclip clears the
 * clip while drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using PointD = MiraTo.D2Model.PointD;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2Plus
	/// </summary>
	public class D2Plus : ID2ModelEx {
		private bool enabled = true;
		private Color color = Color.White;
		private float width = 1;
		private DashStyle dashStyle;
		private float[] dashPattern;
		private Size size;
		private PointD point;

		public D2Plus() {
		}

		#region プロパティ
		public bool Enabled {
			get { return this.enabled; }
			set { this.enabled = value; }
		}
		public Color Color {
			get { return this.color; }
			set { this.color = value; }
		}
		public float Width {
			get { return this.width; }
			set { this.width = value; }
		}
		public DashStyle DashStyle {
			get { return this.dashStyle; }
			set { this.dashStyle = value; }
		}
		public float[] DashPattern {
			get { return this.dashPattern; }
			set { this.dashPattern = value; }
		}
		public PointD Point {
			get { return this.point; }
			set { this.point = value; }
		}
		public Size Size {
			get { return this.size; }
			set { this.size = value; }
		}

		public bool Unclip { get; set; } = false;
		#endregion

		public void Draw( Graphics g, Rectangle clipRect ) {
			// Color.Empty suppresses drawing.
			if ( this.Color == Color.Empty ) return;

			RectangleF? clip = null;
			if ( this.Unclip && g.IsClipEmpty == false ) {
				clip = g.ClipBounds;
				g.ResetClip();
			}

			Matrix matrix = g.Transform;
			float fWidth = Math.Max( 1.0f/matrix.Elements[0], 1.0f/matrix.Elements[3] );
			// Reciprocals of the X and Y scale convert pixel lengths into world units for this
			// transform.
			float mag1_x = 1.0f / matrix.Elements[0];
			float mag1_y = 1.0f / matrix.Elements[3];

			using ( Pen pen = new Pen( this.Color, this.Width*fWidth ) ) {
				pen.DashStyle = this.dashStyle;
				if ( this.dashStyle == DashStyle.Custom ) pen.DashPattern = this.dashPattern;

				// Box centred on Point: Size 20x10 at zoom 2 gives a 10x5 world-unit box, so the
				// arms reach 5 and 2.5 units, or 10 and 5 pixels, from the centre.
				RectangleF rectBox = new RectangleF( (float)(this.point.X - this.size.Width*mag1_x/2), (float)(this.point.Y - this.size.Height*mag1_y/2), this.size.Width*mag1_x, this.size.Height*mag1_y );

				// Four separate strokes from the centre outward, so any dash pattern starts at the
				// centre of each arm.
				g.DrawLine( pen, (float)this.point.X, (float)this.point.Y, (float)this.point.X, rectBox.Top );
				g.DrawLine( pen, (float)this.point.X, (float)this.point.Y, (float)this.point.X, rectBox.Bottom );
				g.DrawLine( pen, (float)this.point.X, (float)this.point.Y, rectBox.Left, (float)this.point.Y );
				g.DrawLine( pen, (float)this.point.X, (float)this.point.Y, rectBox.Right, (float)this.point.Y );
			}

			if ( clip != null ) g.SetClip( clip.Value );
		}
	}
}
