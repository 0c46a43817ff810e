using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Roi;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// Paints area results over the 3D texture: each area is filled with its colour, blended by
	/// the colour's alpha (Color.Transparent paints nothing), and cut to its clipping rectangle
	/// when that is not empty. The areas are in image coordinates (ImageSize); the texture image
	/// is scaled to them. The texture is repainted by Update, which AreaD3ViewerControlRenderer
	/// calls before each render.
	/// </summary>
	public class AreaTexturePlugin : ITexturePlugin
	{
		private class Area
		{
			public IRoi Roi;
			public Rectangle Clip;
			public Color Color;
		}

		private ITexture texture;
		private readonly List<Area> areas = new List<Area>();
		private Size imageSize;
		// Set when the areas, the image size or the texture changed since the last transfer, so a
		// render with nothing changed does not repaint the texture.
		private bool changed = true;

		/// <summary>Size of the image the area coordinates refer to.</summary>
		public Size ImageSize
		{
			get { return imageSize; }
			set
			{
				imageSize = value;
				changed = true;
			}
		}

		public void Clear()
		{
			areas.Clear();
			changed = true;
		}

		/// <summary>
		/// Adds one area; later areas are painted over earlier ones and replace them.
		/// </summary>
		public void Add(IRoi roi, Rectangle clip, Color color)
		{
			areas.Add(new Area() { Roi = roi, Clip = clip, Color = color });
			changed = true;
		}

		/// <summary>
		/// Transfers the texture with the areas painted over it, or the plain texture when there is
		/// nothing to paint. Nothing is done when nothing changed since the last transfer.
		/// </summary>
		public void Update()
		{
			if (texture == null || !changed)
			{
				return;
			}
			changed = false;

			Dib original = texture.DibTexture;
			if (areas.TrueForAll(a => a.Color.A == 0 || a.Roi == null || a.Roi.IsEmpty) || ImageSize.IsEmpty)
			{
				texture.TransferImage(original);
				return;
			}

			// The areas are drawn into a transparent overlay of the texture size, a later area over
			// an earlier one, then the overlay is blended into a copy of the texture by its alpha.
			using (Dib dib = (Dib)original.Clone())
			using (Bitmap overlay = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(overlay))
				{
					// Each area replaces what is under it, so its colour keeps its own alpha.
					g.CompositingMode = CompositingMode.SourceCopy;
					g.ScaleTransform((float)original.Width / ImageSize.Width, (float)original.Height / ImageSize.Height);
					foreach (Area area in areas)
					{
						if (area.Color.A == 0 || area.Roi == null || area.Roi.IsEmpty)
						{
							continue;
						}
						g.ResetClip();
						if (!area.Clip.IsEmpty)
						{
							g.SetClip(area.Clip);
						}
						using (Brush brush = new SolidBrush(area.Color))
						using (Pen pen = new Pen(area.Color))
						{
							area.Roi.DrawMask(g, pen, brush);
						}
					}
				}

				bool rgb = dib.RBGPlane >= 3;
				int max = dib.MaxValue;
				BitmapData data = overlay.LockBits(new Rectangle(Point.Empty, overlay.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					for (int y = 0; y < dib.Height; y++)
					{
						IntPtr line = data.Scan0 + y * data.Stride;
						for (int x = 0; x < dib.Width; x++)
						{
							int argb = Marshal.ReadInt32(line, x * 4);
							int alpha = (argb >> 24) & 0xFF;
							if (alpha == 0)
							{
								continue;
							}
							int r = (argb >> 16) & 0xFF, gr = (argb >> 8) & 0xFF, b = argb & 0xFF;
							int[] paints = rgb ? new int[] { r, gr, b } : new int[] { (r + gr + b) / 3 };
							RoiTexturePlugin.Blend(dib, x, y, paints, max, alpha);
						}
					}
				}
				finally
				{
					overlay.UnlockBits(data);
				}
				texture.TransferImage(dib);
			}
		}

		#region ITexturePlugin

		public void Attached(ITexture texture)
		{
			this.texture = texture;
			changed = true;
			Update();
		}

		public void Detached(ITexture texture)
		{
			// The plain texture is restored so no area stays painted on it.
			texture.TransferImage(texture.DibTexture);
			this.texture = null;
			changed = true;
		}

		public void OnSetImage()
		{
			changed = true;
			Update();
		}

		#endregion
	}
}
