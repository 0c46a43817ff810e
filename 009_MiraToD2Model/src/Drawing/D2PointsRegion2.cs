/*
 * Draws a region built from a point set by rendering its horizontal runs into a cached 8-bit
 * bitmap the size of the region's bounds, then blending it onto the display in Color at the given
 * transparency. CreateRegion computes bounds and runs and builds the bitmap unless updates are
 * deferred; Draw builds it on demand if it is still missing. BeginUpdate and EndUpdate defer both
 * the color matrix and the bitmap, and EndUpdate rebuilds them together. The drawing size sets the
 * intermediate bitmap that each frame is stretched through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2PointsRegion2
	/// </summary>
	public class D2PointsRegion2 : ID2Model, IDisposable {
		/// <summary>
		/// Imports RtlFillMemory to set raw bitmap memory to a single byte value.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "RtlFillMemory")]
		static extern void FillMemory(IntPtr Destination, int Length, byte Fill);

		private bool bEnabled = true;
		private int iWidth;
		private int iHeight;
		private Color color = Color.Empty;
		private int iTransparency = 100;
		/// <summary>
		/// Starts without a color matrix; SetImageAttr adds one when Color or Transparency changes
		/// or EndUpdate runs.
		/// </summary>
		private ImageAttributes imageAttr = new ImageAttributes();
		private List<D2Utility.LineS> lineList;
		private readonly Size drawingSize;
		private Rectangle rectBounds = new Rectangle();
		private Bitmap bmp = null;
		private bool bUpdate = false;

		public D2PointsRegion2( Size size, Size drawingSize ) {
			this.iWidth = size.Width;
			this.iHeight = size.Height;

			// Color is already Empty here, so this assignment leaves the image attributes
			// unchanged.
			this.Color = Color.Empty;
			// Starting with no points leaves no run list and no bitmap.
			this.CreateRegion( null );

			this.drawingSize = drawingSize;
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
					if ( this.bUpdate == false ) this.SetImageAttr();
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
					if ( this.bUpdate == false ) this.SetImageAttr();
				}
			}
		}
		#endregion

		public void Dispose() {
			this.DisposeImageAttr();
			this.DisposeBitmap();
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Draw( Graphics g, Rectangle clipRect ) {
			if ( this.rectBounds.IsEmpty ) return;
			// Covers a region created between BeginUpdate and EndUpdate, whose bitmap has not been
			// built yet.
			if ( this.bmp == null && this.lineList != null ) this.CreateBitmapFromLineList();
			if ( this.bmp == null ) return;

			// 座標と合成するサイズを作る
			using ( Bitmap bmp2 = new Bitmap(this.drawingSize.Width, this.drawingSize.Height, PixelFormat.Format32bppArgb) ) {
				using ( Graphics g2 = Graphics.FromImage(bmp2) ) {
					g2.DrawImage( this.bmp, new Rectangle(0, 0, bmp2.Width, bmp2.Height), 0, 0, this.bmp.Width, this.bmp.Height, GraphicsUnit.Pixel );
				}

				// 拡大縮小して描画
				bmp2.MakeTransparent( Color.Black );
				g.DrawImage( bmp2, this.rectBounds, 0, 0, bmp2.Width, bmp2.Height, GraphicsUnit.Pixel, this.imageAttr );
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

			// 画像化
			if ( this.bUpdate == false && this.lineList != null ) {
				this.CreateBitmapFromLineList();
			}
		}

		/// <summary>
		/// ポイントが含まれているか
		/// </summary>
		/// <param name="point">座標</param>
		public bool IsIncluded( Point point ) {
			return D2Utility.IsIncluded( point, this.lineList );
		}

		public void BeginUpdate() {
			this.bUpdate = true;
		}

		public void EndUpdate() {
			this.bUpdate = false;
			this.SetImageAttr();
			this.CreateBitmapFromLineList();
		}

		//--------------------------------------------------
		// ライン作成
		//--------------------------------------------------
		private void CreateLineList( PointS[] pointsArray ) {
			if ( this.lineList != null ) this.lineList.Clear();
			// A null or empty point set drops the run list and the cached bitmap.
			if ( pointsArray == null || pointsArray.Length == 0 ) {
				this.lineList = null;
				this.DisposeBitmap();
				return;
			}

			this.lineList = D2Utility.GetLineList( pointsArray );
		}

		/// <summary>
		/// ビットマップ作成
		/// </summary>
		private unsafe void CreateBitmapFromLineList() {
			// Any previous bitmap is released first, so empty bounds leave no bitmap at all.
			this.DisposeBitmap();
			if ( this.rectBounds.IsEmpty ) return;

			this.bmp = new Bitmap( this.rectBounds.Width, this.rectBounds.Height, (PixelFormat.Format8bppIndexed) );
			BitmapData data = this.bmp.LockBits( new Rectangle(0, 0, this.bmp.Width, this.bmp.Height), ImageLockMode.ReadWrite, this.bmp.PixelFormat );
			try {
				// Clears the whole buffer, row padding included, to 0 before runs are written as
				// 255.
				FillMemory( data.Scan0, data.Stride * data.Height, 0 );

				byte* p = (byte*)data.Scan0.ToPointer();
				foreach ( D2Utility.LineS line in this.lineList ) {
					int iX1 = Math.Min(line.pt1.X, line.pt2.X) - this.rectBounds.Left;
					int iX2 = Math.Max(line.pt1.X, line.pt2.X) - this.rectBounds.Left;
					// Offsets are relative to the bounds. With bounds at left 100 and top 50,
					// stride 64, and a run at y 52 from x 105 to 110, iX1 is 5, iX2 is 10, iPos is
					// 2*64+5 = 133, and 6 bytes are set. Min and Max allow the run ends in either
					// order.
					int iPos = ((line.pt1.Y - this.rectBounds.Top) * data.Stride) + iX1;	// １行の中の開始位置
					int iLen = iX2 - iX1 + 1;
					FillMemory( new IntPtr(&p[iPos]), iLen, 255 );
				}
			} finally {
				this.bmp.UnlockBits( data );
			}
		}

		private void SetImageAttr() {
			this.DisposeImageAttr();
			this.imageAttr = new ImageAttributes();
			float fR = (float)(this.color.R / 255.0f);
			float fG = (float)(this.color.G / 255.0f);
			float fB = (float)(this.color.B / 255.0f);
			// Transparency 40 gives an alpha factor of 0.6.
			float fT = (float)(100-this.iTransparency) / 100.0f;
			ColorMatrix colorMatrix = new ColorMatrix();
			colorMatrix.Matrix00 = fR;
			colorMatrix.Matrix11 = fG;
			colorMatrix.Matrix22 = fB;
			colorMatrix.Matrix33 = fT;
			colorMatrix.Matrix44 = 1;
			this.imageAttr.SetColorMatrix( colorMatrix );
		}

		private void DisposeBitmap() {
			if ( this.bmp != null ) {
				this.bmp.Dispose();
				this.bmp = null;
			}
		}

		private void DisposeImageAttr() {
			if ( this.imageAttr != null ) {
				this.imageAttr.Dispose();
				this.imageAttr = null;
			}
		}
	}
}
