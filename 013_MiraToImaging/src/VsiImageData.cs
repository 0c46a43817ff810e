/*
 * Manages a native image through a pointer and two flags. The owner flag decides whether Dispose
 * frees the image, and the header flag decides whether only its header is freed, as for images
 * that view DIB pixels. Each property reads the native struct again from the pointer. Copy, Paste
 * and Fill pass the work to native calls. GetBitmap builds a 24-bit GDI+ bitmap one pixel at a
 * time through GetPixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	/// <summary>
	/// DorveTra の画像データ（<see cref="VSImaginDLL.VsiImageData"/>）を操作するクラスです。
	/// </summary>
	/// <remarks>
	/// 自身で確保した画像、または所有権を受け取った画像は Dispose で解放します。
	/// 所有権を持たない画像（ネイティブ関数から渡された画像など）は解放しません。
	/// </remarks>
	public class VsiImageData : IVsiImage
	{
		private IntPtr pImageData;
		private bool owner;
		private bool header;

		public VsiImageData(int width, int height, VsiPixelFormat format)
		{
			this.pImageData = VSImaginDLL.VsiAllocImageData(width, height, format);
			// A zero pointer means allocation failed, and throwing ensures this constructor never
			// yields an object without an image.
			if (this.pImageData == IntPtr.Zero)
			{
				throw new VsiException(VsiException.Errors.ErrAllocImageData);
			}
			this.owner = true;
		}

		/// <summary>
		/// ネイティブ関数が確保した画像の所有権を受け取ります。
		/// </summary>
		public VsiImageData(IntPtr pImageData)
			: this(pImageData, true)
		{
		}

		/// <summary>
		/// ネイティブの画像を扱います。owner が true の場合は Dispose で解放します。
		/// </summary>
		public VsiImageData(IntPtr pImageData, bool owner)
		{
			// The pointer is not checked here. A zero pointer is skipped by Dispose whatever owner
			// says.
			this.pImageData = pImageData;
			this.owner = owner;
		}

		/// <summary>
		/// DIB の画素を参照する画像を作ります（ヘッダーだけを確保し、Dispose でヘッダーを解放します）。
		/// </summary>
		public VsiImageData(VsiDib dib)
			: this(VsiDib.VsiDibToImageData(dib.Handle), true)
		{
			// Set after the chained constructor so that Dispose frees only the header and leaves
			// the pixels to the DIB.
			this.header = true;
		}

		public void Dispose()
		{
			// Only owned, non-zero images are freed, and the pointer is zeroed in every case, so a
			// second Dispose does nothing.
			if (this.owner && this.pImageData != IntPtr.Zero)
			{
				if (this.header)
				{
					VSImaginDLL.VsiFreeImageDataHeader(this.pImageData);
				}
				else
				{
					VSImaginDLL.VsiFreeImageData(this.pImageData);
				}
			}
			this.pImageData = IntPtr.Zero;
		}

		/// <summary>
		/// 同じ大きさ、形式の画像を確保して画素を複写します。
		/// </summary>
		public object Clone()
		{
			// Allocates a new image of the same width, height and format, then copies pixels
			// natively, so the clone owns its memory even when this image does not.
			VsiImageData clone = new VsiImageData(this.Width, this.Height, this.PixelFormat);
			clone.Copy(this);
			return clone;
		}

		public IntPtr ImageDataPointer
		{
			get { return this.pImageData; }
		}

		private VSImaginDLL.VsiImageData Data
		{
			// Marshals the native struct into a managed copy on every call, so each property
			// access reads current native values.
			get { return ImageDataUtil.PtrToStruct(this.pImageData); }
		}

		public int Width
		{
			get { return this.Data.Width; }
		}

		public int Height
		{
			get { return this.Data.Height; }
		}

		public int BytesPerPixel
		{
			get { return this.Data.BytesPerPixel; }
		}

		public VsiPixelFormat PixelFormat
		{
			get { return this.Data.PixelFormat; }
		}

		public VsiOrigin Origin
		{
			get { return this.Data.Origin; }
		}

		public int Stride
		{
			get { return this.Data.Stride; }
		}

		public bool IsFormatGrayscale
		{
			get { return VSImaginDLL.VsiIsFormatGrayscale(this.PixelFormat); }
		}

		public bool IsFormatBgr
		{
			get { return VSImaginDLL.VsiIsFormatBgr(this.PixelFormat); }
		}

		public bool IsFormatIndexed
		{
			get { return VSImaginDLL.VsiIsFormatIndexed(this.PixelFormat); }
		}

		public int MaxValue
		{
			get { return (int)VSImaginDLL.VsiGetMaxVal(this.PixelFormat); }
		}

		public int Depth
		{
			get { return (int)VSImaginDLL.VsiGetDepth(this.PixelFormat); }
		}

		public bool IsSameSize(IVsiImage image)
		{
			return this.Width == image.Width && this.Height == image.Height;
		}

		public bool IsSamePixelFormat(IVsiImage image)
		{
			return this.PixelFormat == image.PixelFormat;
		}

		/// <summary>
		/// 画像の画素をこの画像に複写します（大きさは調整しません）。
		/// </summary>
		public unsafe void Copy(IVsiImage image)
		{
			IntPtr pSrc = ImageDataUtil.GetVsiImageData(image);
			if (pSrc == IntPtr.Zero)
			{
				// The source must have a native image behind it, and an IVsiImage without one is
				// rejected.
				throw new NotSupportedException();
			}
			VSImaginDLL.VsiCopyImageData(pSrc, this.pImageData, null, true);
		}

		/// <summary>
		/// ROI 内（ROI が null の場合は画像全体）を画素値 color で塗りつぶします。
		/// </summary>
		public unsafe bool Fill(IRoi roi, int color)
		{
			if (roi == null)
			{
				return VSImaginDLL.VsiFill(this.pImageData, null, color, true);
			}
			// The outer rectangle and mask are both computed for this image's size, and rect is a
			// stack local, so its address can go straight to the native call.
			VsRect rect = roi.GetOuterRectangle(this.Width, this.Height).VsRect;
			MaskImage mask = roi.GetMask(this.Width, this.Height);
			return VSImaginDLL.VsiFillOnMask(this.pImageData, &rect, mask.ImageDataPointer, color);
		}

		public VsiColor GetPixel(int x, int y)
		{
			VsiColor color = new VsiColor();
			// A false return is treated as a position outside the image and raised as an
			// exception.
			if (!VSImaginDLL.VsiGetPixelDataRGB(this.pImageData, x, y, ref color))
			{
				throw new VsiException(VsiException.Errors.ErrOutOfImage);
			}
			return color;
		}

		public IntPtr GetPixelAddress(int x, int y)
		{
			// No bounds check is made here, and whatever address the native call gives is
			// returned.
			return VSImaginDLL.VsiGetPixelAddress(this.pImageData, x, y);
		}

		/// <summary>
		/// 画像をこの画像の point の位置に貼り付けます。
		/// </summary>
		public void Paste(IVsiImage image, Point point)
		{
			// Like Copy, this needs a native image behind the source.
			IntPtr pSrc = ImageDataUtil.GetVsiImageData(image);
			if (pSrc == IntPtr.Zero)
			{
				throw new NotSupportedException();
			}
			VSImaginDLL.VsiPasteImageData(pSrc, this.pImageData, point.X, point.Y);
		}

		/// <summary>
		/// 表示用の 24bit BGR ビットマップを作ります。
		/// </summary>
		public Bitmap GetBitmap()
		{
			int width = this.Width;
			int height = this.Height;
			// Format24bppRgb stores each pixel as blue, green, red, which is why the bytes are
			// written in that order below.
			Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
			try
			{
				// One buffer the length of a full stride is reused for each row, and the padding
				// bytes past width times 3 stay zero.
				byte[] line = new byte[bd.Stride];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// Each pixel is read through a separate native call.
						VsiColor c = this.GetPixel(x, y);
						line[x * 3] = c.Blue;
						line[x * 3 + 1] = c.Green;
						line[x * 3 + 2] = c.Red;
					}
					// Copies the whole stride: for example, width 5 gives 15 data bytes inside a
					// 16-byte stride.
					Marshal.Copy(line, 0, bd.Scan0 + y * bd.Stride, bd.Stride);
				}
			}
			finally
			{
				// Unlocking in finally releases the bits even when GetPixel throws.
				bmp.UnlockBits(bd);
			}
			return bmp;
		}
	}
}
