using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Roi
{
	/// <summary>
	/// Paints the ROI areas over the 3D texture in DefaultDrawingColor. The ROIs are in image
	/// coordinates (ImageSize); the texture image is scaled to them. The texture is repainted by
	/// Update, which RoiD3ViewerControlRenderer calls before each render.
	/// </summary>
	public class RoiTexturePlugin : ITexturePlugin
	{
		private ITexture texture;
		private List<IRoi> rois = new List<IRoi>();

		/// <summary>Colour the ROI areas are filled with (Color.Transparent paints nothing).</summary>
		public Color DefaultDrawingColor { get; set; } = Color.Transparent;

		/// <summary>Size of the image the ROI coordinates refer to.</summary>
		public Size ImageSize { get; set; }

		public void Clear()
		{
			this.rois.Clear();
		}

		public void AddRange(IEnumerable<IRoi> rois)
		{
			this.rois.AddRange(rois);
		}

		/// <summary>
		/// Transfers the texture with the ROI areas painted over it, or the plain texture when there
		/// is nothing to paint.
		/// </summary>
		public void Update()
		{
			if (this.texture == null)
			{
				return;
			}

			Dib original = this.texture.DibTexture;
			if (this.rois.Count == 0 || this.DefaultDrawingColor.A == 0 || this.ImageSize.IsEmpty)
			{
				this.texture.TransferImage(original);
				return;
			}

			// The ROI areas are drawn opaque into a mask of the texture size; the colour's alpha is
			// then blended into a copy of the texture where the mask is set.
			using (Dib dib = (Dib)original.Clone())
			using (Bitmap mask = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb))
			{
				Color color = this.DefaultDrawingColor;
				using (Graphics g = Graphics.FromImage(mask))
				using (Brush brush = new SolidBrush(Color.FromArgb(255, color)))
				using (Pen pen = new Pen(Color.FromArgb(255, color)))
				{
					g.ScaleTransform((float)original.Width / this.ImageSize.Width, (float)original.Height / this.ImageSize.Height);
					foreach (IRoi roi in this.rois)
					{
						roi.DrawMask(g, pen, brush);
					}
				}

				int alpha = color.A;
				int[] values = (dib.RBGPlane >= 3) ? new int[] { color.R, color.G, color.B } : new int[] { (color.R + color.G + color.B) / 3 };
				int max = dib.MaxValue;
				BitmapData maskData = mask.LockBits(new Rectangle(Point.Empty, mask.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					for (int y = 0; y < dib.Height; y++)
					{
						IntPtr line = maskData.Scan0 + y * maskData.Stride;
						for (int x = 0; x < dib.Width; x++)
						{
							if (Marshal.ReadByte(line, x * 4 + 3) == 0)
							{
								continue;
							}
							Blend(dib, x, y, values, max, alpha);
						}
					}
				}
				finally
				{
					mask.UnlockBits(maskData);
				}
				this.texture.TransferImage(dib);
			}
		}

		/// <summary>Blends the paint values (0..255, one a plane) into the pixel with the alpha (0..255).</summary>
		internal static void Blend(Dib dib, int x, int y, int[] values, int max, int alpha)
		{
			for (int plane = 0; plane < values.Length; plane++)
			{
				int value = dib.GetPixel(x, y, (Dib.Plane)plane);
				int paint = values[plane] * max / 255;
				dib.SetPixel(x, y, (Dib.Plane)plane, (value * (255 - alpha) + paint * alpha) / 255);
			}
		}

		#region ITexturePlugin

		public void Attached(ITexture texture)
		{
			this.texture = texture;
			this.Update();
		}

		public void Detached(ITexture texture)
		{
			// The plain texture is restored so no ROI stays painted on it.
			texture.TransferImage(texture.DibTexture);
			this.texture = null;
		}

		public void OnSetImage()
		{
			this.Update();
		}

		#endregion
	}
}
