/*
 * Draws a text callout: a box sized to the measured text plus margins and frame, placed at a pixel
 * offset from an anchor point. When the anchor lies outside the box, a tail is drawn from the box
 * back to the anchor. The anchor is stored as two values of type T and mapped through the
 * graphics' current transform. All drawing then happens under an identity transform, so the box,
 * text and offset stay in device pixels at any zoom. Each completed Draw records the final box for
 * BalloonRectangle and restores the caller's transform and clip.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace MiraTo.D2Model.Drawing
{
	public class D2BalloonBase<T> : ID2ModelEx
		where T : struct
	{
		private T			ptLocationX;
		private T			ptLocationY;
		/// <summary>
		/// Pixel offset from the transformed anchor to the box's top-left corner; it is added after
		/// the transform, so zoom does not scale it.
		/// </summary>
		private Point		ptBalloonOffset;

		/// <summary>
		/// The text drawn is data.ToString(); a null value draws an empty string.
		/// </summary>
		private object		data;
		private Font		font;

		private bool		bEnabled			= true;
		private Color		backColor			= Color.White;
		private Color		foreColor			= Color.Black;
		private Color		frameColor			= Color.Black;
		private	float		fFrameWidth			= 1f;

		/// <summary>
		/// Padding in pixels between frame and text. With the 1-pixel default frame and 50x15 text,
		/// the box is 1*2+2+50+2 = 56 wide and 1*2+1+15+1 = 19 high.
		/// </summary>
		private float				fLeftMargin			=  2f;
		private float				fTopMargin			=  1f;
		private float				fRightMargin		=  2f;
		private float				fBottomMargin		=  1f;

		/// <summary>
		/// When set, Draw shifts the box back toward clipRect; it can only be written, through
		/// AdjustInMonitor.
		/// </summary>
		private bool		bAdjustInMonitor		= false;

		/// <summary>
		/// Box from the last completed Draw, in device pixels. It stays Empty until the first draw
		/// and is not updated while Enabled is false.
		/// </summary>
		private RectangleF			prevRectBox				= RectangleF.Empty;

		public D2BalloonBase()
		{
		}

		public D2BalloonBase( T ptLocationX, T ptLocationY, Point ptBalloonOffset, object data, Font font )
		{
			this.LocationX			= ptLocationX;
			this.LocationY			= ptLocationY;
			this.BalloonOffset		= ptBalloonOffset;
			this.Data				= data;
			this.Font				= font;
		}

		public bool Enabled
		{
			get { return this.bEnabled; }
			set { this.bEnabled = value; }
		}
		
		public T LocationX
		{
			get { return this.ptLocationX; }
			set { this.ptLocationX = value; }
		}

		public T LocationY
		{
			get { return this.ptLocationY; }
			set { this.ptLocationY = value; }
		}

		public Point BalloonOffset
		{
			get { return this.ptBalloonOffset; }
			set { this.ptBalloonOffset = value; }
		}

		public object Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		public Font Font
		{
			get { return this.font; }
			set { this.font = value; }
		}

		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		public Color FrameColor
		{
			get { return this.frameColor; }
			set { this.frameColor = value; }
		}

		public float FrameWidth
		{
			get { return this.fFrameWidth; }
			set
			{
				if ( this.fFrameWidth != value )
				{
					this.fFrameWidth = value;
				}
			}
		}

		public RectangleF BalloonRectangle
		{
			get { return this.prevRectBox; }
		}

		public bool AdjustInMonitor
		{
			set { this.bAdjustInMonitor = value; }
		}

		/// <summary>
		/// When true, Draw clears a non-empty clip for its own duration so the balloon can extend
		/// past it, then reapplies the saved clip bounds.
		/// </summary>
		public bool Unclip
		{
			get;
			set;
		}

		/// <summary>
		/// Tail base half-widths for edge tails: Width/32 either side of the centre on a top or
		/// bottom edge, Height/8 on a left or right edge.
		/// </summary>
		private const float	DivWidth	= 32.0f;
		private const float DivHeight	= 8.0f;

		/// <summary>
		/// Corner tails place their second base point Width/16 along a horizontal edge or Height/4
		/// along a vertical edge from the corner.
		/// </summary>
		private const float DivWidth2	= 16.0f;
		private const float DivHeight2	= 4.0f;

		public void Draw( Graphics g, Rectangle clipRect )
		{
			// A disabled balloon draws nothing and leaves BalloonRectangle as it was.
			if ( !this.Enabled )
				return;

			// Kept both to restore it in finally and to map the anchor from model coordinates into
			// device pixels.
			Matrix m = g.Transform;
			RectangleF? prevClip = null;
			try
			{
				if( this.Unclip && !g.IsClipEmpty )
				{
					prevClip = g.ClipBounds;
					g.ResetClip();
				}

				// Identity matrix (scale 1,1), so everything below, MeasureString included, works
				// in device pixels.
				Matrix matrix = new Matrix();
				matrix.Scale( 1f, 1f );
				g.Transform = matrix;

				// The anchor goes through the saved transform into device pixels; e.g. at scale 2
				// with translation (10,0), anchor (5,5) becomes (20,10).
				PointF[] pts = new PointF[] { new PointF( ( float )Convert.ToDecimal( this.ptLocationX ), ( float )Convert.ToDouble( this.ptLocationY ) ) };
				m.TransformPoints( pts );
				PointF ptL = pts[0];

				string str = string.Empty;
				if ( this.data != null )
					str = this.data.ToString();

				SizeF size = g.MeasureString( str, this.Font );

				float	width	= this.fFrameWidth * 2.0f + this.fLeftMargin + size.Width  + this.fRightMargin;
				float	height	= this.fFrameWidth * 2.0f + this.fTopMargin  + size.Height + this.fBottomMargin;

				// Top-left is the device anchor plus BalloonOffset; width and height are the text
				// size plus the frame on both sides and the margins.
				RectangleF	rectBox	= new RectangleF( ptL.X + this.ptBalloonOffset.X, ptL.Y + this.ptBalloonOffset.Y, width, height );

				// A box whose left or top is below zero gets that edge moved onto clipRect's left
				// or top. Otherwise, a box reaching clipRect's right or bottom has that edge moved
				// onto it. Each axis corrects only one side.
				if( this.bAdjustInMonitor )
				{
					if( rectBox.Left < 0f )
						rectBox.X -= rectBox.Left - clipRect.Left;
					else if( rectBox.Right >= clipRect.Right )
						rectBox.X -= rectBox.Right - clipRect.Right;

					if( rectBox.Top < 0f )
						rectBox.Y -= rectBox.Top - clipRect.Top;
					else if( rectBox.Bottom >= clipRect.Bottom )
						rectBox.Y -= rectBox.Bottom - clipRect.Bottom;
				}

				// Each edge is compared with the anchor through CompareValue's 1% tolerance. IsX
				// means the anchor's X lies within the box's horizontal span, and IsY means the
				// same vertically.
				int left	= CompareValue( ptL.X, rectBox.Left );
				int right	= CompareValue( ptL.X, rectBox.Right );
				int top		= CompareValue( ptL.Y, rectBox.Top );
				int bottom	= CompareValue( ptL.Y, rectBox.Bottom );

				bool IsX	= left >= 0 && right <= 0;
				bool IsY	= top >= 0 && bottom <= 0;

				PointF[] arrLine = null;
				// Anchor inside the box: a plain closed rectangle with no tail.
				if( IsX && IsY )
				{
					arrLine = new PointF[5];
					int cnt = 0;
					arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
					arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
					arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
					arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
					arrLine[cnt++] = arrLine[0];
				}
				else if( IsX && !IsY )
				{
					// Anchor above or below the box: the tail meets the near horizontal edge at
					// the centre ± Width/32, and the outline runs round the box between those base
					// points. A 64-pixel-wide box gives a 4-pixel tail base.
					float	div	= rectBox.Width / DivWidth;
					float	mw	= ( rectBox.Left + rectBox.Right ) / 2f;
					float	l	= mw - div;
					float	r	= mw + div;

					// Eight points: the anchor, six points on the box, and the anchor again to
					// close the shape.
					arrLine		= new PointF[8];
					int		cnt	= 0;

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );

					// bottom > 0 means the anchor is below the box, so the tail sits on the bottom
					// edge; otherwise it sits on the top edge.
					if( bottom > 0 )
					{
						arrLine[cnt++] = new PointF( l, rectBox.Bottom );
						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );

						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );

						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
						arrLine[cnt++] = new PointF( r, rectBox.Bottom );
					}
					else
					{
						arrLine[cnt++] = new PointF( r, rectBox.Top );
						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );

						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );

						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
						arrLine[cnt++] = new PointF( l, rectBox.Top );
					}

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );
				}
				else if( !IsX && IsY )
				{
					// Anchor left or right of the box: the same scheme on a vertical edge, with
					// the base at the centre ± Height/8; a 16-pixel-high box gives a 4-pixel base.
					float	div	= rectBox.Height / DivHeight;
					float	my	= ( rectBox.Top + rectBox.Bottom ) / 2f;
					float	t	= my - div;
					float	b	= my + div;

					arrLine		= new PointF[8];
					int		cnt	= 0;

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );

					// right > 0 means the anchor is right of the box, so the tail sits on the
					// right edge; otherwise it sits on the left edge.
					if( right > 0 )
					{
						arrLine[cnt++] = new PointF( rectBox.Right, b );
						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );

						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );

						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
						arrLine[cnt++] = new PointF( rectBox.Right, t );
					}
					else
					{
						arrLine[cnt++] = new PointF( rectBox.Left, t );
						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );

						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
						arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );

						arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
						arrLine[cnt++] = new PointF( rectBox.Left, b );
					}

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );
				}
				else
				{
					// Anchor outside both spans, diagonal to a corner: seven points, namely the
					// anchor, five on the box, and the anchor. The tail enters at the nearest
					// corner, and its other base point lies on the edge facing the axis of larger
					// distance.
					arrLine		= new PointF[7];
					int		cnt	= 0;

					float	divw = rectBox.Width / DivWidth2;
					float	divh = rectBox.Height / DivHeight2;

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );

					// Anchor below-right. E.g. 5 pixels right of and 20 below the corner gives
					// xDiff 5 < yDiff 20, so the base runs along the bottom edge from Right −
					// Width/16 to the corner.
					if( right > 0 && bottom > 0 )
					{
						float	xDiff	= ptL.X - rectBox.Right;
						float	yDiff	= ptL.Y - rectBox.Bottom;

						if( xDiff < yDiff )
						{
							arrLine[cnt++] = new PointF( rectBox.Right - divw, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
						}
						else
						{
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom - divh );
						}
					}
					else if( left < 0 && bottom > 0 )
					{
						// Anchor below-left: the base is at Left + Width/16 on the bottom edge or
						// Bottom − Height/4 on the left edge.
						float	xDiff	= rectBox.Left - ptL.X;
						float	yDiff	= ptL.Y - rectBox.Bottom;

						if( xDiff < yDiff )
						{
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left + divw, rectBox.Bottom );
						}
						else
						{
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom - divh );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
						}
					}
					else if( left < 0 && top < 0 )
					{
						// Anchor above-left: the base is at Left + Width/16 on the top edge or Top
						// + Height/4 on the left edge.
						float	xDiff	= rectBox.Left - ptL.X;
						float	yDiff	= rectBox.Top - ptL.Y;

						if( xDiff < yDiff )
						{
							arrLine[cnt++] = new PointF( rectBox.Left + divw, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );
						}
						else
						{
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );

							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top + divh );
						}
					}
					else if( right > 0 && top < 0 )
					{
						// Anchor above-right: the base is at Right − Width/16 on the top edge or
						// Top + Height/4 on the right edge.
						float	xDiff	= ptL.X - rectBox.Right;
						float	yDiff	= rectBox.Top - ptL.Y;

						if( xDiff < yDiff )
						{
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right - divw, rectBox.Top );
						}
						else
						{
							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top + divh );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Bottom );
							arrLine[cnt++] = new PointF( rectBox.Left, rectBox.Top );

							arrLine[cnt++] = new PointF( rectBox.Right, rectBox.Top );
						}
					}

					arrLine[cnt++] = new PointF( ptL.X, ptL.Y );
				}

				// Fill first, then the frame, then the text, so the frame lies over the fill's
				// edge and the text lies on top of both.
				using( Brush fillBrush = new SolidBrush( this.backColor ) )
					g.FillPolygon( fillBrush, arrLine );

				using( Pen	drawPen = new Pen( this.frameColor, this.fFrameWidth ) )
					g.DrawPolygon( drawPen, arrLine );

				using( Brush drawBrush = new SolidBrush( this.foreColor ) )
				{
					g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
					// Text begins inside the frame and the left and top margins, matching the size
					// computed above.
					g.DrawString( str, this.Font, drawBrush, rectBox.X + this.fFrameWidth + this.fLeftMargin, rectBox.Y + this.fFrameWidth + this.fTopMargin );
				}

				// Reached only when the whole draw finished without an exception.
				this.prevRectBox	= rectBox;
			}
			finally
			{
				// Restored before the clip, because the clip bounds were read under this transform
				// and must be reapplied in the same space.
				g.Transform = m;

				if( prevClip.HasValue )
					g.SetClip( prevClip.Value );
			}
		}

		/// <summary>
		/// Three-way comparison with a tolerance of 1% of the larger magnitude: it returns 0 within
		/// tolerance, 1 when a exceeds b by more, and −1 otherwise. E.g. (200,199) has tolerance 2
		/// and difference 1, so it returns 0; (250,200) has tolerance 2.5, so it returns 1. Near
		/// the origin the tolerance shrinks toward zero.
		/// </summary>
		private	static int CompareValue( float a, float b )
		{
			double diff = Math.Max( Math.Abs( a ), Math.Abs( b ) ) / 100.0f;

			double c = Math.Abs( a - b );
			if( c <= diff )
				return 0;
			else if( ( a - b ) > diff )
				return 1;
			else
				return -1;
		}
	}
}
