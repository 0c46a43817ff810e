/*
 * Base for regions of interest. Subclasses only draw their shape, and GetMask turns that drawing
 * into a cached Mask image. The shape is rendered on a 24bpp bitmap, and one byte per pixel is
 * copied into the mask. The cached mask is rebuilt when it is missing, when IsReverse has changed,
 * or when a different size is requested. FireChagnedRoi discards the cache before raising
 * ChangedRoi. The returned MaskImage stays owned by the ROI and is disposed on the next change or
 * on Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
	public abstract class RoiBase : IRoi
	{
		bool bReverse;
		MaskImage mask;
		/// <summary>
		/// The IsReverse value the cached mask was built with, used to detect when the cache is
		/// stale.
		/// </summary>
		bool bMaskReverse;

		public RoiBase()
		{
		}

		/// <summary>
		/// Only the reverse flag is copied. The copy builds its own mask on first use.
		/// </summary>
		public RoiBase(RoiBase value)
		{
			this.bReverse = value.bReverse;
		}

		public bool IsReverse
		{
			get { return bReverse; }
			set { bReverse = value; }
		}
		
		public event EventHandler ChangedRoi;

		public abstract object Clone();
		
		public void Dispose()
		{
			this.DisposeMask();
		}

		public MaskImage GetMask(int w, int h)
		{
			bool bDisposeMask = false;

			if (this.mask == null)
			{
				bDisposeMask = true;
			}
			else if (this.bReverse != this.bMaskReverse)
			{
				bDisposeMask = true;
			}
			else if (this.mask.Width != w || this.mask.Height != h)
			{
				bDisposeMask = true;
			}

			if (bDisposeMask == true)
			{
				this.DisposeMask();

				// The shape is drawn white on black, so it reads 255 inside and 0 outside.
				// IsReverse swaps those colours.
				this.mask = new MaskImage(w, h, System.Drawing.Color.FromArgb(255, 255, 255));
				this.bMaskReverse = this.bReverse;
				Color foreColor = Color.FromArgb(255, 255, 255);
				Color backColor = Color.FromArgb(0, 0, 0);

				if (this.bReverse == true)
				{
					foreColor = Color.FromArgb(0, 0, 0);
					backColor = Color.FromArgb(255, 255, 255);
				}

				using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						using (Brush brush = new SolidBrush(backColor))
						{
							g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
						}
						
						this.CreateMaskImage(g, foreColor);
					}
					
					BitmapData bmpData = null;

					try
					{
						// In 24bppRgb each pixel is 3 bytes, and only the first is read; for x = 4
						// that is byte 12 of the row. The drawing colours are pure black and
						// white, so any one channel gives the full value.
						bmpData = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, bmp.PixelFormat);
						unsafe
						{
							VSImaginDLL.VsiImageData maskVsiImageData = ImageDataUtil.PtrToStruct(this.mask.ImageDataPointer);
							for (int y = 0; y < bmpData.Height; y++)
							{
								byte* scanSrc = (byte*)((IntPtr)bmpData.Scan0 + bmpData.Stride * y);
								byte* scanDest = null;
								// With a lower origin the mask rows are stored bottom-up, so
								// bitmap row y goes to mask row Height - 1 - y. For a height of
								// 100, row 0 lands in row 99.
								if (maskVsiImageData.Origin == VsiOrigin.Lower)
								{
									// 上下逆転
									scanDest = (byte*)((IntPtr)maskVsiImageData.Scan0 + (maskVsiImageData.Height - y - 1) * maskVsiImageData.Stride);
								}
								else
								{
									scanDest = (byte*)((IntPtr)maskVsiImageData.Scan0 + y * maskVsiImageData.Stride);
								}

								for (int x = 0; x < bmpData.Width; x++)
								{
									scanDest[x] = scanSrc[x * 3];
								}
							}
						}
					}
					finally
					{
						if (bmpData != null)
						{
							bmp.UnlockBits(bmpData);
						}
					}
				}
			}

			return this.mask;
		}

		abstract public D2Rectangle GetOuterRectangle(int w, int h);
		abstract protected void CreateMaskImage( System.Drawing.Graphics g, System.Drawing.Color foreColor);

		protected void FireChagnedRoi()
		{
			// The mask is dropped before the event fires, so a handler calling GetMask gets a
			// freshly rendered mask.
			this.DisposeMask();

			if ( this.ChangedRoi != null )
			{
				this.ChangedRoi(this, EventArgs.Empty);
			}
		}

		private void DisposeMask()
		{
			if ( this.mask != null )
			{
				this.mask.Dispose();
				this.mask = null;
			}
		}
	}
}
