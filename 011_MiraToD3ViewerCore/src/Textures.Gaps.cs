/*
 * Supplies the setup, drawing and release steps of three partial texture classes. TextureOpenGL
 * and LabelTextureOpenGL each generate a GL texture name, set linear filtering and upload a Dib
 * sized by GetTextureSize; ReleaseResources deletes both. LabelTextureOpenGL redraws its label
 * into its Dib with GDI+, and MixShadingTexture fills its Dib with lit texture colors. The GL
 * calls act on the context current on the calling thread.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
	internal partial class TextureOpenGL
	{
		private const uint GL_TEXTURE_MIN_FILTER = 0x2801;
		private const uint GL_TEXTURE_MAG_FILTER = 0x2800;
		private const int GL_LINEAR = 0x2601;
		private const uint GL_UNPACK_ALIGNMENT = 0x0CF5;

		/// <summary>
		/// テクスチャ名を作り、画像の大きさを 2 のべき乗 (maxTextureSize が正ならそれ以下) にした大きさで領域を確保します。
		/// </summary>
		private unsafe void Initialize(Size imageSize, bool useAlphaValue, int maxTextureSize)
		{
			m_size = imageSize;
			m_useAlpha = useAlphaValue;
			// m_size keeps the image size, while the Dib and the GL storage use m_bufferSize, so
			// glTexImage2D reads exactly that many pixels from the Dib.
			m_bufferSize = GetTextureSize(imageSize, maxTextureSize);
			m_dib = new Dib(m_bufferSize, useAlphaValue ? ImageTypes.RGBA32 : ImageTypes.RGB24);
			uint id;
			Module1.glGenTextures(1, &id);
			m_id = id;
			Module1.glBindTexture(Module1.GL_TEXTURE_2D, m_id);
			// Rows are read with no padding between them; under the default alignment of 4, an RGB
			// row 5 pixels wide (15 bytes) would be taken as 16.
			Module1.glPixelStorei(GL_UNPACK_ALIGNMENT, 1);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, GL_TEXTURE_MIN_FILTER, GL_LINEAR);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, GL_TEXTURE_MAG_FILTER, GL_LINEAR);
			int format = useAlphaValue ? OpenGL.GL_RGBA : OpenGL.GL_RGB;
			Module1.glTexImage2D(Module1.GL_TEXTURE_2D, 0, format, m_bufferSize.Width, m_bufferSize.Height, 0, (uint)format, (uint)OpenGL.GL_UNSIGNED_BYTE, m_dib.DibBits.ToPointer());
		}

		/// <summary>size 以上で最小の 2 のべき乗です。maxSize が正なら maxSize を超えません。</summary>
		private static int GetSize(int size, int maxSize)
		{
			// Doubles from 1, then halves while above maxSize: size 300 gives 512, or 64 with
			// maxSize 100. A size of 0 or less gives 1.
			int result = 1;
			while (result < size)
			{
				result *= 2;
			}
			if (maxSize > 0)
			{
				while (result > maxSize && result > 1)
				{
					result /= 2;
				}
			}
			return result;
		}

		private unsafe void ReleaseResources()
		{
			// Zero marks no texture name, and clearing the fields makes a second call do nothing.
			if (m_id != 0)
			{
				uint id = m_id;
				Module1.glDeleteTextures(1, &id);
				m_id = 0;
			}
			if (m_dib != null)
			{
				m_dib.Dispose();
				m_dib = null;
			}
			SetPlugin(null);
		}
	}

	internal partial class LabelTextureOpenGL
	{
		/// <summary>ラベルの大きさを収める 2 のべき乗の大きさの RGBA テクスチャを作ります。</summary>
		public unsafe LabelTextureOpenGL(Size labelSize)
		{
			m_labelSize = labelSize;
			m_textureSize = GetTextureSize(labelSize);
			m_backColor = Color.White;
			m_textColor = Color.Black;
			m_frameColor = Color.Black;
			m_font = SystemFonts.DefaultFont;
			m_text = "";
			m_alpha = 255;
			m_dib = new Dib(m_textureSize, ImageTypes.RGBA32);
			uint id;
			Module1.glGenTextures(1, &id);
			m_id = id;
			Module1.glBindTexture(Module1.GL_TEXTURE_2D, m_id);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, 0x2801, 0x2601);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, 0x2800, 0x2601);
			Module1.glTexImage2D(Module1.GL_TEXTURE_2D, 0, 0x1908, m_textureSize.Width, m_textureSize.Height, 0, 0x1908, 0x1401, m_dib.DibBits.ToPointer());
		}

		/// <summary>
		/// 背景、枠と文字を描いたラベルの画像を作り、テクスチャに転送します (更新中は何もしません)。
		/// テクスチャの下の行から並ぶので、画像の上の行はテクスチャの最後の行に入ります。
		/// </summary>
		private unsafe void UpdateImage()
		{
			// Also returns after ReleaseResources has nulled the Dib, and for an empty size, which
			// a Bitmap cannot be created with.
			if (m_updating || m_dib == null || m_labelSize.Width <= 0 || m_labelSize.Height <= 0)
			{
				return;
			}
			using (Bitmap bitmap = new Bitmap(m_labelSize.Width, m_labelSize.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(m_backColor);
					if (m_frameWidth > 0f)
					{
						using (Pen pen = new Pen(m_frameColor, m_frameWidth))
						{
							// A pen strokes centred on its line, so insetting by half the width
							// keeps the frame inside: a width of 4 covers the 4 pixels nearest
							// each edge.
							float half = m_frameWidth / 2f;
							g.DrawRectangle(pen, half, half, m_labelSize.Width - m_frameWidth, m_labelSize.Height - m_frameWidth);
						}
					}
					if (!string.IsNullOrEmpty(m_text))
					{
						using (Brush brush = new SolidBrush(m_textColor))
						{
							g.DrawString(m_text, m_font, brush, m_textMarginLeft + m_frameWidth, m_textMarginTop + m_frameWidth);
						}
					}
				}
				byte* bits = (byte*)m_dib.DibBits.ToPointer();
				BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, m_labelSize), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					for (int y = 0; y < m_labelSize.Height; y++)
					{
						byte* src = (byte*)data.Scan0 + (long)y * data.Stride;
						// Rows go in bottom-up with a stride of textureWidth * 4: with texture
						// height 64 and label height 20, label row 0 lands in row 63 and row 19 in
						// row 44, and the rest of the Dib stays as it was.
						byte* dest = bits + (long)(m_textureSize.Height - 1 - y) * m_textureSize.Width * 4;
						for (int x = 0; x < m_labelSize.Width; x++)
						{
							// Reorders GDI+'s B, G, R, A bytes into R, G, B, A.
							dest[x * 4] = src[x * 4 + 2];
							dest[x * 4 + 1] = src[x * 4 + 1];
							dest[x * 4 + 2] = src[x * 4];
							// Scales by m_alpha in integer math: a source alpha of 255 with
							// m_alpha 128 gives 128.
							dest[x * 4 + 3] = (byte)(src[x * 4 + 3] * m_alpha / 255);
						}
					}
				}
				finally
				{
					bitmap.UnlockBits(data);
				}
			}
			TransferImage(m_dib);
		}

		private unsafe void ReleaseResources()
		{
			if (m_id != 0)
			{
				uint id = m_id;
				Module1.glDeleteTextures(1, &id);
				m_id = 0;
			}
			if (m_dib != null)
			{
				m_dib.Dispose();
				m_dib = null;
			}
		}
	}

	internal partial class MixShadingTexture
	{
		/// <summary>
		/// 陰影の画像: 各画素の面の向き (高さの差から求めた法線を表示の回転で回したもの) と光源の向きから
		/// 環境光 + 拡散光の明るさを求め、テクスチャの色と Ratio で混ぜます。
		/// </summary>
		private unsafe void MakeShadeDib(ModelView modelView)
		{
			D3ViewerMixShadingData shading = m_data.ApplicationData.MixShadingData;
			D3ViewerLightData light = m_data.ApplicationData.LightData;
			Point3D lightDirection = new Point3D(light.X, light.Y, light.Z);
			lightDirection.Normalize();
			AffineMatrix rotate = modelView.RotateMatrix;
			int width = m_dib.Width;
			int height = m_dib.Height;
			int imageWidth = m_data.ModelData.ImageWidth;
			int imageHeight = m_data.ModelData.ImageHeight;
			// Heights become nanometres, with 65535 mapping to ZSizeNM. The steps are the spacing
			// between neighbouring samples, so 1000 nm over 101 columns is 10 nm, and Max(1, ...)
			// avoids dividing by zero for a single column.
			double zScale = m_data.ModelData.ZSizeNM / 65535.0;
			double xStep = m_data.ModelData.XSizeNM / Math.Max(1, imageWidth - 1);
			double yStep = m_data.ModelData.YSizeNM / Math.Max(1, imageHeight - 1);
			Dib texture = m_data.ModelData.DibTexture;
			for (int y = 0; y < height; y++)
			{
				// Picks the nearest source row by integer scaling: 480 image rows over a Dib
				// height of 256 map y = 255 to row 478.
				int sy = imageHeight * y / height;
				for (int x = 0; x < width; x++)
				{
					int sx = imageWidth * x / width;
					// The neighbour is clamped at the last row or column, where the slope is taken
					// as 0.
					int x1 = Math.Min(sx + 1, imageWidth - 1);
					int y1 = Math.Min(sy + 1, imageHeight - 1);
					double h = m_data.GetHeight(sx, sy) * zScale;
					double dx = (x1 == sx) ? 0.0 : (m_data.GetHeight(x1, sy) * zScale - h) / xStep;
					double dy = (y1 == sy) ? 0.0 : (m_data.GetHeight(sx, y1) * zScale - h) / yStep;
					Point3D normal = new Point3D(-dx, dy, 1.0);
					normal.Normalize();
					// Subtracting the transformed origin cancels any translation in the matrix,
					// leaving only the rotated direction.
					Point3D origin = rotate.Transform(new Point3D(0, 0, 0));
					Point3D rotated = rotate.Transform(normal);
					Point3D turned = new Point3D(rotated.X - origin.X, rotated.Y - origin.Y, rotated.Z - origin.Z);
					double diffuse = Math.Max(0.0, Point3D.DotProduct(turned, lightDirection));
					// Back-facing normals get only ambient light, and the sum is capped at 1:
					// ambient 0.3 plus diffuse 0.8 at full cosine gives 1.0, not 1.1.
					double brightness = Math.Min(1.0, shading.AmbientPower + shading.DiffusePower * diffuse);
					int r = 255, g = 255, b = 255;
					if (texture != null && texture.RBGPlane >= 3)
					{
						int tx = Math.Min(texture.Width - 1, sx * texture.Width / imageWidth);
						int ty = Math.Min(texture.Height - 1, sy * texture.Height / imageHeight);
						r = texture.GetPixel(tx, ty, Dib.Plane.R);
						g = texture.GetPixel(tx, ty, Dib.Plane.G);
						b = texture.GetPixel(tx, ty, Dib.Plane.B);
					}
					double ratio = shading.Ratio;
					// Ratio 0 keeps the texture color, and ratio 1 multiplies it by the
					// brightness: r 200 with brightness 0.5 and ratio 0.5 gives 100 + 50 = 150.
					m_dib.SetPixel(x, y, Dib.Plane.R, (int)(r * (1.0 - ratio) + r * brightness * ratio));
					m_dib.SetPixel(x, y, Dib.Plane.G, (int)(g * (1.0 - ratio) + g * brightness * ratio));
					m_dib.SetPixel(x, y, Dib.Plane.B, (int)(b * (1.0 - ratio) + b * brightness * ratio));
				}
			}
		}
	}
}
