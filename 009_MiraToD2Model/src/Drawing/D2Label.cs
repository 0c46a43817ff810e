/*
 * Draws a framed text box anchored at a point in image coordinates but sized and positioned in
 * device pixels, so the label keeps its on-screen size at any zoom. Draw measures the box, maps
 * Location through the caller's transform, adds Offset and shifts the box according to TextAlign.
 * DrawText then optionally pulls the box inside the clip rectangle and paints background, frame
 * and text. Both steps swap the Graphics transform for identity and, when Unclip is set, drop the
 * clip, restoring both in finally blocks. DrawingBounds holds the device-space box from the last
 * completed paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2Label
	/// </summary>
	public class D2Label : ID2ModelEx {
		private Point ptLocation = new Point();
		private Point ptOffset = new Point();
		private string text = null;
		private Font font = null;
		private Color backColor = Color.White;
		private Color foreColor = Color.Black;
		private Color frameColor = Color.Black;
		private float fFrameWidth = 1;
		private float fLeftMargin = 2;
		private float fTopMargin = 1;
		private float fRightMargin = 2;
		private float fBottomMargin = 1;
		private bool bEnabled = true;
		private RectangleF drawingBounds = RectangleF.Empty;
		private bool bAdjustInMonitor = false;
		private ContentAlignment textAlign = ContentAlignment.TopLeft;

		public D2Label() {
		}

		#region プロパティ

		public bool Enabled {
			get { return this.bEnabled; }
			set { this.bEnabled = value; }
		}
		/// <summary>
		/// 位置[論理:イメージ座標]
		/// </summary>
		public Point Location {
			get { return this.ptLocation; }
			set { this.ptLocation = value; }
		}
		/// <summary>
		/// 位置調整値[物理:モニタ座標]
		/// </summary>
		public Point Offset {
			get { return this.ptOffset; }
			set { this.ptOffset = value; }
		}
		public string Text {
			get { return this.text; }
			set { this.text = value; }
		}
		public Font Font {
			get { return this.font; }
			set { this.font = value; }
		}
		public Color BackColor {
			get { return this.backColor; }
			set { this.backColor = value; }
		}
		public Color ForeColor {
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}
		public Color FrameColor {
			get { return this.frameColor; }
			set { this.frameColor = value; }
		}
		public float FrameWidth {
			get { return this.fFrameWidth; }
			set {
				if ( this.fFrameWidth != value ) {
					this.fFrameWidth = value;
				}
			}
		}
		public bool AdjustInMonitor {
			set { this.bAdjustInMonitor = value; }
		}

		public RectangleF DrawingBounds {
			get { return this.drawingBounds; }
		}

		public ContentAlignment TextAlign {
			get { return this.textAlign; }
			set { this.textAlign = value; }
		}

		public bool Unclip { get; set; } = false;
		#endregion
		
		public virtual void Draw( Graphics g, Rectangle clipRect ) {
			if ( this.Enabled == false ) return;

			// The size is in device pixels because CalculateTextSize measures under an identity
			// transform.
			SizeF size = this.CalculateTextSize( g );

			// The original transform is kept both to restore it afterwards and to map Location
			// into device space below.
			Matrix tmpMatrix = g.Transform;
			RectangleF? clip = null;
			try {
				if ( this.Unclip && g.IsClipEmpty == false ) {
					clip = g.ClipBounds;
					g.ResetClip();
				}

				Matrix tmpMatrix2 = new Matrix();
				tmpMatrix2.Scale(1,1);
				g.Transform = tmpMatrix2;

				PointF[] pArray = new PointF[1];
				pArray[0] = new PointF(this.ptLocation.X, this.ptLocation.Y);
				// Only the anchor point is transformed; the box size stays in pixels. For example,
				// Location (10,20) under a zoom of 2 with translation (5,5) becomes (25,45).
				tmpMatrix.TransformPoints(pArray);
				PointF pt = pArray[0];

				RectangleF rectBox = new RectangleF(pt.X + this.ptOffset.X, pt.Y + this.ptOffset.Y, size.Width, size.Height);
				// Center alignments shift left by half the width and Right alignments by the full
				// width; Left ones keep X. With the anchor at (100,50) and a 46x16 box,
				// MiddleCenter gives X 77 here and Y 42 in the next switch.
				switch ( this.textAlign ) {
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					rectBox.X -= rectBox.Width / 2;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					rectBox.X -= rectBox.Width;
					break;
				}
				switch ( this.textAlign ) {
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					rectBox.Y -= rectBox.Height / 2;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					rectBox.Y -= rectBox.Height;
					break;
				}

				this.DrawText( g, clipRect, rectBox );
			} finally {
				g.Transform = tmpMatrix;
				if ( clip != null ) g.SetClip( clip.Value );
			}
		}

		protected void DrawText( Graphics g, Rectangle clipRect, RectangleF rectBox ) {
			string text = this.Text;

			Matrix tmpMatrix = g.Transform;
			RectangleF? clip = null;
			try {
				if ( this.Unclip && g.IsClipEmpty == false ) {
					clip = g.ClipBounds;
					g.ResetClip();
				}

				Matrix tmpMatrix2 = new Matrix();
				tmpMatrix2.Scale(1,1);
				g.Transform = tmpMatrix2;

				if ( this.bAdjustInMonitor ) {
					// Only the box's position changes, not its size. A box with Left -10 and
					// clipRect.Left 0 moves right by 10; one whose Right is 650 with
					// clipRect.Right 640 moves left by 10. Each axis takes at most one of its two
					// corrections.
					if ( rectBox.Left < 0 ) {
						rectBox.X -= rectBox.Left - clipRect.Left;
					} else if ( rectBox.Right >= clipRect.Right ) {
						rectBox.X -= rectBox.Right - clipRect.Right;
					}

					if ( rectBox.Top < 0 ) {
						rectBox.Y -= rectBox.Top - clipRect.Top;
					} else if ( rectBox.Bottom >= clipRect.Bottom ) {
						rectBox.Y -= rectBox.Bottom - clipRect.Bottom;
					}
				}

				using ( Brush brush = new SolidBrush(this.backColor) ) {
					g.FillRectangle( brush, rectBox );
				}

				using ( Pen pen = new Pen(this.frameColor, this.fFrameWidth) ) {
					g.DrawRectangle( pen, rectBox.Left, rectBox.Top, rectBox.Width, rectBox.Height );
				}

				using ( Brush brush = new SolidBrush(this.foreColor) ) {
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
					// Text starts inside the frame line and the left and top margins, matching the
					// extra size that CalculateTextSize adds.
					g.DrawString( text, this.font, brush, rectBox.X + this.fFrameWidth + this.fLeftMargin, rectBox.Y + this.fFrameWidth + this.fTopMargin );
				}

				// Set only after a full paint, so a disabled label keeps the box from its last
				// draw.
				this.drawingBounds = rectBox;
			} finally {
				g.Transform = tmpMatrix;
				if ( clip != null ) g.SetClip( clip.Value );
			}
		}

		protected SizeF CalculateTextSize( Graphics g ) {
			Matrix orgMatrix = g.Transform;
			try {
				Matrix tmpMatrix = new Matrix();
				tmpMatrix.Scale( 1, 1 );
				g.Transform = tmpMatrix;

				string text = this.Text;
				SizeF size = g.MeasureString( text, this.Font );

				// Frame width counts twice, once per side, plus both margins. With the defaults
				// and a measured 40x12 string the box is 1*2+2+40+2 = 46 wide and 1*2+1+12+1 = 16
				// high.
				float fW = this.fFrameWidth * 2.0f + this.fLeftMargin + size.Width + this.fRightMargin;
				float fH = this.fFrameWidth * 2.0f + this.fTopMargin + size.Height + this.fBottomMargin;
				return new SizeF( fW, fH );
			} finally {
				g.Transform = orgMatrix;
			}
		}
	}
}
