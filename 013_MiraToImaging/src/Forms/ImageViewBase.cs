/*
 * User control that shows an image by caching a bitmap made from the image data. Setting ImageData
 * or calling ChangeImage rebuilds that bitmap and invalidates the control. OnPaint only draws the
 * cached bitmap, at the top-left corner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.Imaging.Forms
{
	/// <summary>
	/// 画像を表示するコントロールの基底クラスです。
	/// </summary>
	/// <remarks>
	/// ImageData の画素を変更した後は ChangeImage を呼ぶと、表示用のビットマップを作り直します。
	/// </remarks>
	public class ImageViewBase : UserControl
	{
		private IVsiImage imageData;
		private Bitmap bitmap;

		public ImageViewBase()
		{
			// Double buffering keeps repaints of the cached bitmap from flickering.
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// 表示する画像（設定すると表示を作り直します）
		/// </summary>
		public IVsiImage ImageData
		{
			get { return this.imageData; }
			set
			{
				this.imageData = value;
				this.ChangeImage();
			}
		}

		/// <summary>
		/// 画像の画素の変更を表示に反映します。
		/// </summary>
		public void ChangeImage()
		{
			// The old bitmap is released before each rebuild, so repeated changes don't pile up
			// GDI+ objects.
			if (this.bitmap != null)
			{
				this.bitmap.Dispose();
				this.bitmap = null;
			}
			// Only a VsiImageData can produce a bitmap, so any other IVsiImage, or null, leaves
			// the view empty.
			VsiImageData image = this.imageData as VsiImageData;
			if (image != null)
			{
				this.bitmap = image.GetBitmap();
			}
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.bitmap != null)
			{
				// Drawn at its own pixel size with no scaling.
				e.Graphics.DrawImage(this.bitmap, 0, 0, this.bitmap.Width, this.bitmap.Height);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.bitmap != null)
			{
				this.bitmap.Dispose();
				this.bitmap = null;
			}
			base.Dispose(disposing);
		}
	}
}
