/*
 * Overlays a mask bitmap on the display by turning its nonzero pixels into horizontal runs and
 * drawing each run as a GDI line in Color. Assigning MaskBitmap rebuilds the run list immediately;
 * Draw only replays the stored runs, scaled and translated by the Graphics transform. Setting
 * Color or Transparency also rebuilds a color matrix in ImageAttributes, deferred between
 * BeginUpdate and EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using static MiraTo.D2Model.Drawing.D2Utility;
using MiraTo.D2Model.Win32API;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2MaskImage
	/// </summary>
	public class D2MaskImage : ID2Model, IDisposable {
		private bool enabled = true;
		private Bitmap bmpMask = null;
		private Color color = Color.Empty;
		private int iTransparency = 100;
		private ImageAttributes imageAttr = new ImageAttributes();
		private Color transColor = Color.Black;
		private bool bUpdate = false;
		/// <summary>
		/// Runs in bitmap pixel coordinates, one entry per contiguous nonzero stretch of a row.
		/// </summary>
		private List<LineS> lines = new List<LineS>();

		public D2MaskImage( Size _drawingSize ) {
		}

		public void Dispose() {
			this.DisposeImageAttr();
		}

		#region プロパティ
		public bool Enabled {
			get { return this.enabled; }
			set { this.enabled = value; }
		}
		public Bitmap MaskBitmap {
			get { return this.bmpMask; }
			set {
				this.bmpMask = value;
				this.MakeLineList();
			}
		}
		public Color Color {
			get { return this.color; }
			set {
				this.color = value;
				if ( this.bUpdate == false ) this.SetImageAttr();
			}
		}
		public int Transparency {
			get { return this.iTransparency; }
			set {
				this.iTransparency = value;
				if ( this.bUpdate == false ) this.SetImageAttr();
			}
		}
		public Color TransparencyColor {
			get { return this.transColor; }
			set { this.transColor = value; }
		}
		#endregion

		public void Draw( Graphics g, Rectangle clipRect ) {
			// Nothing is drawn without a mask or with Color.Empty.
			if ( this.bmpMask == null || this.color == Color.Empty ) return;

			Matrix matrix = g.Transform;
			double mag1_x = matrix.Elements[0];
			double mag1_y = matrix.Elements[3];
			double off_x = matrix.Elements[4];
			double off_y = matrix.Elements[5];

			// From here until ReleaseHdc in the finally block, drawing goes through the device
			// context rather than Graphics.
			IntPtr hDC = g.GetHdc();
			BitmapData data = this.bmpMask.LockBits( new Rectangle(0, 0, this.bmpMask.Width, this.bmpMask.Height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed );
			try {
				// 切り貼りモード
				int iRop2 = Gdi32.GetROP2( hDC );	// ROP2待避
				// A solid one-pixel pen in Color; it is selected into the DC after the previous
				// raster mode is saved, so both can be put back afterwards.
				IntPtr hPen = Gdi32.CreatePen( 0, 1, ColorTranslator.ToWin32(this.Color) );
				IntPtr hPen2 = Gdi32.SelectObject( hDC, hPen);	// Penの変更
				Gdi32.SetROP2( hDC, 15 );	// ROP2をいじる

				try {
					Point pt = new Point();
					foreach ( LineS line in this.lines ) {
						// Each run is scaled from image pixels to screen pixels by the zoom factor
						// and then shifted by the transform's translation.
						Gdi32.MoveToEx( hDC, (int)(line.pt1.X * mag1_x + off_x), (int)(line.pt1.Y * mag1_y + off_y), ref pt );
						// Example: a run from (10,5) to (20,5) at zoom 2 with translation (30,40)
						// is drawn from (50,50) to (70,50).
						Gdi32.LineTo( hDC, (int)(line.pt2.X * mag1_x + off_x), (int)(line.pt2.Y * mag1_y + off_y) );
					}
				} finally {
					// The old pen is selected back before the created pen is deleted, since GDI
					// objects should not be deleted while selected into a DC.
					Gdi32.SelectObject( hDC, hPen2 );
					Gdi32.DeleteObject( hPen );
					Gdi32.SetROP2( hDC, iRop2 );
				}
			} finally {
				g.ReleaseHdc( hDC );
				this.bmpMask.UnlockBits( data );
			}
		}

		public void BeginUpdate() {
			this.bUpdate = true;
		}

		/// <summary>
		/// Always rebuilds the color matrix once, applying any Color or Transparency changes made
		/// while updates were deferred.
		/// </summary>
		public void EndUpdate() {
			this.bUpdate = false;
			this.SetImageAttr();
		}

		/// <summary>
		/// Reads the bitmap as 8 bits per pixel and scans each row left to right. A run opens at a
		/// nonzero byte and closes one pixel before the next zero. A row of 0 0 5 5 0 5 with width
		/// 6 yields runs 2..3 and 5..5, the last one closed by the end-of-row check.
		/// </summary>
		private unsafe void MakeLineList() {
			this.lines.Clear();
			if ( this.bmpMask == null ) return;

			BitmapData data = this.bmpMask.LockBits( new Rectangle(0, 0, this.bmpMask.Width, this.bmpMask.Height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed );
			try {
				int iWidth = this.bmpMask.Width;
				int iHeight = this.bmpMask.Height;
				int iStride = data.Stride;
				bool bStart;
				int iBeginX = 0;

				byte* p = (byte*)data.Scan0.ToPointer();
				for ( int y = 0; y < iHeight; ++y ) {
					byte* p2 = p;
					bStart = false;
					for ( int x = 0; x < iWidth; ++x ) {
						byte bNoMask = *(p2++);

						if ( !bStart && bNoMask != 0 ) {
							iBeginX = x;
							bStart = true;
						} else if ( bStart && bNoMask == 0 ) {
							LineS line = new LineS( new PointS(iBeginX, y), new PointS(x-1, y) );
							this.lines.Add( line );
							bStart = false;
						}
					}
					if ( bStart == true ) {
						LineS line = new LineS( new PointS(iBeginX, y), new PointS(this.bmpMask.Width-1, y) );
						this.lines.Add( line );
					}

					// Rows advance by Stride rather than Width because each row may be padded.
					p += iStride;
				}
			} finally {
				this.bmpMask.UnlockBits( data );
			}
		}

		private void SetImageAttr() {
			this.DisposeImageAttr();
			this.imageAttr = new ImageAttributes();
			float fR = (float)(this.color.R / 255.0f);
			float fG = (float)(this.color.G / 255.0f);
			float fB = (float)(this.color.B / 255.0f);
			// Transparency is a percentage: 0 keeps full alpha, 30 gives an alpha factor of 0.7,
			// and 100 gives 0.
			float fT = (float)(100-this.iTransparency) / 100.0f;
			ColorMatrix colorMatrix = new ColorMatrix();
			// Red, green and blue are multiplied by the chosen color's channels, so a white source
			// pixel takes on Color.
			colorMatrix.Matrix00 = fR;
			colorMatrix.Matrix11 = fG;
			colorMatrix.Matrix22 = fB;
			colorMatrix.Matrix33 = fT;
			colorMatrix.Matrix44 = 1;
			this.imageAttr.SetColorMatrix( colorMatrix );
		}

		private void DisposeImageAttr() {
			if ( this.imageAttr != null ) {
				this.imageAttr.Dispose();
				this.imageAttr = null;
			}
		}
	}
}
