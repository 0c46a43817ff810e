/*
 * Represents a region built from a point set that can be drawn on screen or burned into an image.
 * CreateRegion asks D2Utility for the bounding rectangle and the list of horizontal runs. Draw
 * replays those runs as GDI lines in Color, scaled by the current zoom, while Overlay rasterises
 * them into a mask and blends it onto a bitmap through a color matrix. The width and height given
 * to the constructor set the coordinate space of the points and must be stored before CreateRegion
 * runs.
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
	/// D2PointsRegion
	/// </summary>
	public class D2PointsRegion : ID2Model, IDisposable {
		private bool bEnabled = true;
		private int iWidth;
		private int iHeight;
		private Color color = Color.Empty;
		private int iTransparency = 100;
		private List<LineS> lineList;
		/// <summary>
		/// Empty bounds mean Draw has nothing to paint.
		/// </summary>
		private Rectangle rectBounds = new Rectangle();

		public D2PointsRegion( Size size ) : this(size.Width, size.Height) {
		}

		public D2PointsRegion( int iWidth, int iHeight ) : this(iWidth, iHeight, null, Color.Empty) {}

		/// <summary>
		/// Width and height are stored first because CreateRegion passes them to
		/// D2Utility.GetBounds.
		/// </summary>
		public D2PointsRegion( int iWidth, int iHeight, PointS[] points, Color c ) {
			this.iWidth = iWidth;
			this.iHeight = iHeight;

			this.Color = c;
			this.CreateRegion( points );
		}

		public void Dispose() {
		}

		#region プロパティ
		public bool Enabled {
			get { return this.bEnabled; }
			set { this.bEnabled = value; }
		}
		/// <summary>
		/// 色
		/// </summary>
		public Color Color {
			get { return this.color; }
			set {
				if ( this.color != value ) {
					this.color = value;
				}
			}
		}
		/// <summary>
		/// 透過率
		/// </summary>
		public int Transparency {
			get { return this.iTransparency; }
			set {
				if ( this.iTransparency != value ) {
					this.iTransparency = value;
				}
			}
		}
		/// <summary>
		/// True when the run list has no entries.
		/// </summary>
		public bool IsPointEmpty {
			get { return (this.lineList.Count <= 0) ; }
		}
		#endregion

		/// <summary>
		/// 描画
		/// </summary>
		public void Draw( Graphics g, Rectangle clipRect ) {
			if ( this.rectBounds.IsEmpty ) return;

			Matrix matrix = g.Transform;
			double mag1_x = matrix.Elements[0];
			double mag1_y = matrix.Elements[3];

			IntPtr hDC = g.GetHdc();
			try {
				// 切り貼りモード
				int iRop2 = Gdi32.GetROP2( hDC );	// ROP2待避
				// The pen and raster mode are swapped in here and restored in the inner finally,
				// with the old pen reselected before the new one is deleted.
				IntPtr hPen = Gdi32.CreatePen( 0, 1, ColorTranslator.ToWin32(this.Color) );
				IntPtr hPen2 = Gdi32.SelectObject( hDC, hPen);	// Penの変更
				Gdi32.SetROP2( hDC, 15 );	// ROP2をいじる

				try {
					Point pt = new Point();
					foreach ( LineS line in this.lineList ) {
						// Runs are scaled from point coordinates by the zoom: at zoom 1.5, a run
						// from x 10 to 20 is drawn from 15 to 30.
						Gdi32.MoveToEx( hDC, (int)(line.pt1.X * mag1_x), (int)(line.pt1.Y * mag1_y), ref pt );
						Gdi32.LineTo( hDC, (int)(line.pt2.X * mag1_x), (int)(line.pt2.Y * mag1_y) );
					}
				} finally {
					Gdi32.SelectObject( hDC, hPen2 );
					Gdi32.DeleteObject( hPen );
					Gdi32.SetROP2( hDC, iRop2 );
				}
			} finally {
				g.ReleaseHdc( hDC );
			}
		}

		/// <summary>
		/// 画像にマスクをかける
		/// </summary>
		public void Overlay( Bitmap _image ) {
			using ( Bitmap maskImage = new Bitmap(_image.Width, _image.Height, PixelFormat.Format24bppRgb) ) {
				using ( Graphics g2 = Graphics.FromImage(maskImage) ) {
					// マスク画像＝ポイントの反映
					double mag_x = (double)_image.Width / (double)this.iWidth;
					double mag_y = (double)_image.Height / (double)this.iHeight;

					// A black background with white runs; black is made transparent below so only
					// the runs are blended.
					g2.FillRectangle( Brushes.Black, new Rectangle(0, 0, maskImage.Width, maskImage.Height) );
					foreach ( LineS line in this.lineList ) {
						g2.DrawLine(Pens.White, (int)(line.pt1.X*mag_x), (int)(line.pt1.Y*mag_y), (int)(line.pt2.X*mag_x), (int)(line.pt2.Y*mag_y));
					}
				}

				using ( Graphics g = Graphics.FromImage(_image) ) {
					maskImage.MakeTransparent( Color.Black );

					// 拡大縮小して描画
					using ( ImageAttributes imageAttr = new ImageAttributes() ) {
						float fR = (float)(this.color.R / 255.0f);
						float fG = (float)(this.color.G / 255.0f);
						float fB = (float)(this.color.B / 255.0f);
						// White runs multiplied by the color channels take on Color, and alpha is
						// (100 - Transparency)/100, so Transparency 100 makes the overlay
						// invisible and 0 makes it opaque.
						float fT = (float)(100-this.iTransparency) / 100.0f;

						ColorMatrix colorMatrix = new ColorMatrix();
						colorMatrix.Matrix00 = fR;
						colorMatrix.Matrix11 = fG;
						colorMatrix.Matrix22 = fB;
						colorMatrix.Matrix33 = fT;
						colorMatrix.Matrix44 = 1;
						imageAttr.SetColorMatrix( colorMatrix );

						// The mask already matches the image size, so this draw maps pixel for
						// pixel.
						g.DrawImage( maskImage, new Rectangle(0, 0, _image.Width, _image.Height), 0, 0, maskImage.Width, maskImage.Height, GraphicsUnit.Pixel, imageAttr );
					}
				}
			}
		}

		/// <summary>
		/// 領域作成
		/// </summary>
		public void CreateRegion( PointS[] points ) {
			// 領域
			this.rectBounds = D2Utility.GetBounds( points, this.iWidth, this.iHeight );

			// ラインリスト
			this.CreateLineList( points );
		}

		/// <summary>
		/// ポイントが含まれているか
		/// </summary>
		/// <param name="point">座標</param>
		public bool IsIncluded( System.Drawing.Point point ) {
			// Delegates to D2Utility with the current run list.
			return D2Utility.IsIncluded( point, this.lineList );
		}

		//--------------------------------------------------
		// ライン作成
		//--------------------------------------------------
		private void CreateLineList( PointS[] pointsArray ) {
			// The previous list is cleared, then replaced by the new one from D2Utility.
			if ( this.lineList != null ) this.lineList.Clear();

			this.lineList = D2Utility.GetLineList( pointsArray );
		}
	}
}
