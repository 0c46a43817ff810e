/*
 * Wraps single-channel Mask-format image data and draws it as a tinted, translucent overlay. Pixel
 * queries and edits delegate to the wrapped VsiImageData. Draw builds two cached objects on
 * demand: a Bitmap, with the transparency colour made transparent, and an ImageAttributes colour
 * matrix built from Color and Transparency. Every operation that can change pixels, or that hands
 * out the raw pointer, discards the cached bitmap so the next Draw rebuilds it. Between
 * BeginUpdate and EndUpdate, property changes skip rebuilding the matrix, and EndUpdate rebuilds
 * once.
 */
using System;
using MiraTo.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using MiraTo.D2Figure.Drawing;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
	public class MaskImage : IVsiImage, ICloneable, ID2DrawFigure
	{
		/// <summary>
		/// This object owns the wrapped pixel data and disposes it in Dispose.
		/// </summary>
		VsiImageData imageData;
		Bitmap bmp;
		/// <summary>
		/// The fraction 0..1 that is subtracted from full alpha: 0 draws opaque and 1 draws
		/// invisible.
		/// </summary>
		float fTransparency;
		ImageAttributes imageAttr;
		/// <summary>
		/// Set by BeginUpdate. While true, the property setters skip SetImageAttr.
		/// </summary>
		bool bUpdate;
		private Color color = Color.Empty;
		private Color transColor = Color.Black;
		private bool enabled = true;

		public MaskImage(int width, int height)
		{
			this.imageData = new VsiImageData(width, height, VsiPixelFormat.Mask);
		}

		public MaskImage(int width, int height, Color c) : this(width, height)
		{
			this.color = c;
		}

		public MaskImage(IntPtr pImageData)
			: this(new VsiImageData(pImageData, true))
		{
		}

		/// <summary>
		/// Any format other than Mask is rejected with InvalidArgument.
		/// </summary>
		public MaskImage(VsiImageData imageData)
		{
			if ( imageData.PixelFormat != VsiPixelFormat.Mask )
			{
				throw new VsiException(VsiException.Errors.InvalidArgument);
			}

			this.imageData = imageData;
		}
		
		// for clone()
		private MaskImage()
		{
		}

		public void Dispose()
		{
			if (this.imageData != null)
			{
				this.imageData.Dispose();
				this.imageData = null;
			}
			
			this.DisposeBitmap();
			this.DisposeImageAttr();
		}

		/// <summary>
		/// The pixel data and drawing settings are copied, but not the cached bitmap or attributes.
		/// The clone builds those on its first Draw.
		/// </summary>
		public object Clone()
		{
			MaskImage clone = new MaskImage();
			clone.imageData = (VsiImageData)this.imageData.Clone();
			clone.color = this.color;
			clone.fTransparency = this.fTransparency;
			clone.transColor = this.transColor;
			clone.enabled = this.enabled;
			return clone;
		}

		public int Width
		{
			get
			{
				return this.imageData.Width;
			}
		}

		public int Height
		{
			get
			{
				return this.imageData.Height;
			}
		}

		public int BytesPerPixel
		{
			get
			{
				return this.imageData.BytesPerPixel;
			}
		}

		public VsiPixelFormat PixelFormat
		{
			get
			{
				return VsiPixelFormat.Mask;
			}
		}

		public VsiOrigin Origin
		{
			get
			{
				return this.imageData.Origin;
			}
		}

		public bool IsFormatGrayscale
		{
			get
			{
				return true;
			}
		}

		public bool IsFormatBgr
		{
			get
			{
				return false;
			}
		}

		public bool IsFormatIndexed
		{
			get
			{
				return false;
			}
		}

		public int MaxValue
		{
			get
			{
				return 255;
			}
		}

		public int Depth
		{
			get
			{
				return 256;
			}
		}

		public int Stride
		{
			get
			{
				return this.imageData.Stride;
			}
		}
	  
		public bool IsSameSize(IVsiImage image)
		{
			return imageData.IsSameSize(image);
		}
		
		
		public bool IsSamePixelFormat(IVsiImage image)
		{
			return imageData.IsSamePixelFormat(image);
		}


		/// <summary>
		/// The cached bitmap is dropped before the pixels change, so Draw cannot show the old
		/// content.
		/// </summary>
		public void Copy(IVsiImage image)
		{
			this.DisposeBitmap();
			this.imageData.Copy(image);	
		}

		public bool Fill(IRoi roi, int color)
		{
			DisposeBitmap();
			return this.imageData.Fill(roi, color);
		}
		
		public VsiColor GetPixel(int x, int y)
		{
			return this.imageData.GetPixel(x, y);
		}

		public VsiColor GetPixel(VsPoint p)
		{
			return this.imageData.GetPixel(p.X, p.Y);
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}

			set
			{
				this.enabled = value;
			}
		}

		/// <summary>
		/// The bitmap is drawn at the origin at 1:1 size, and args is not used. The matrix scales
		/// R, G and B by Color, and alpha by 1 minus the transparency. Example: with Color (255, 0,
		/// 0) and transparency 0.25, a white mask pixel is drawn red at alpha 0.75. With the
		/// default Color.Empty, every channel scales to 0, so pixels draw black.
		/// </summary>
		public void Draw( Graphics g, D2DrawArgs args )
		{
			if ( this.bmp == null )
			{
				this.bmp = this.imageData.GetBitmap();
				this.bmp.MakeTransparent(this.transColor);
			}

			if ( this.imageAttr == null )
			{
				this.SetImageAttr();
			}

			g.DrawImage(
				this.bmp,
				new Rectangle(0, 0, this.bmp.Width, this.bmp.Height), // dest
				0,
				0,
				this.bmp.Width,
				this.bmp.Height,
				GraphicsUnit.Pixel,
				imageAttr
				);
		}
		
		public Color Color
		{
			get
			{
				return this.color;
			}

			// Setting an equal colour returns at once. Colour is applied only through the matrix,
			// so the bitmap is kept.
			set
			{
				if (this.color.Equals(value) == true)
				{
					return;
				}

				this.color = value;

				if (bUpdate == false)
				{
					this.SetImageAttr();
				}
			}
		}

		public Color TransparencyColor
		{
			get
			{
				return this.transColor;
			}

			// MakeTransparent is baked into the cached bitmap, so changing this colour must
			// dispose the bitmap as well as rebuild the matrix.
			set
			{
				if (transColor.Equals(value) == true)
				{
					return;
				}

				transColor = value;
				this.DisposeBitmap();

				if (bUpdate == false)
				{
					this.SetImageAttr();
				}
			}
		}

		/// <summary>
		/// Expressed in percent. For example, 0.333f reads as 33, and setting 40 stores 0.4f. No
		/// clamping is done.
		/// </summary>
		public int Transparency
		{
			get
			{
				return (int)Math.Round( (double)(fTransparency * 100f) );
			}

			set
			{
				float f = (float)value / 100f;
				this.TransparencyF = f;
			}
		}

		public float TransparencyF
		{
			get
			{
				return this.fTransparency;
			}

			set
			{
				if (fTransparency == value)
				{
					return;
				}

				this.fTransparency = value;

				if (bUpdate == false)
				{
					this.SetImageAttr();
				}
			}
		}

		/// <summary>
		/// Reading the pointer discards the cached bitmap, because the caller may write pixels
		/// through it.
		/// </summary>
		public IntPtr ImageDataPointer
		{
			get
			{
				this.DisposeBitmap();
				return this.imageData.ImageDataPointer;
			}
		}

		public VsiImageData ImageData
		{
			get
			{
				return this.imageData;
			}
		}

		public void BeginUpdate()
		{
			bUpdate = true;
		}

		/// <summary>
		/// Nesting is not counted, so one EndUpdate ends any number of BeginUpdate calls. EndUpdate
		/// always rebuilds the bitmap and attributes, even if nothing changed.
		/// </summary>
		public void EndUpdate()
		{
			bUpdate = false;
			DisposeBitmap();
			this.SetImageAttr();
		}
		
		/// <summary>
		/// Only MaskImage or VsiImageData sources in Mask format are accepted. Anything else throws
		/// ArgumentException before the cache or pixels are touched.
		/// </summary>
		public void Paste(IVsiImage image, Point point)
		{
			if ( (image is MaskImage) == false && (image is VsiImageData) == false)
			{
				throw new ArgumentException();
			}

			if ( image.PixelFormat != VsiPixelFormat.Mask )
			{
				throw new ArgumentException();
			}

			this.DisposeBitmap();
			this.imageData.Paste(image, point);
		}

		public IntPtr GetPixelAddress(int x, int y)
		{
			return this.imageData.GetPixelAddress(x, y);
		}

		private void DisposeBitmap()
		{
			if ( this.bmp != null )
			{
				this.bmp.Dispose();
				this.bmp = null;
			}
		}

		private void DisposeImageAttr()
		{
			if ( this.imageAttr != null )
			{
				this.imageAttr.Dispose();
				this.imageAttr = null;
			}
		}

		/// <summary>
		/// Builds a fresh matrix each time and disposes the previous attributes first. The colour
		/// channels are normalised from 0..255 to 0..1.
		/// </summary>
		private void SetImageAttr()
		{
			this.DisposeImageAttr();
			this.imageAttr = new System.Drawing.Imaging.ImageAttributes();

			float R = (float)(this.color.R / 255f);
			float G = (float)(this.color.G / 255f);
			float B = (float)(this.color.B / 255f);
			float A = 1f - this.fTransparency;

			ColorMatrix mat = new ColorMatrix();
			mat.Matrix00 = R;
			mat.Matrix11 = G;
			mat.Matrix22 = B;
			mat.Matrix33 = A;
			mat.Matrix44 = 1;

			imageAttr.SetColorMatrix(mat);
		}
	}
}
