/*
 * Checks how area results are painted onto a texture. A plugin attached to a texture fills each
 * area with a colour, and a result drawer hands it the results and the selected result with their
 * own styles and clipping rules. After each Update the pixels of the last image sent to the
 * texture are read back and compared.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.AreaMeasurement;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class AreaDrawingTests
	{
		/// <summary>A texture that keeps the last image transferred to it.</summary>
		class Texture : ITexture
		{
			/// <summary>
			/// Keeps a clone of every image transferred to it and disposes the previous clone, so
			/// Shown is always the latest frame. Its own 10 x 10 image starts cleared to black,
			/// which is what an unpainted pixel reads as.
			/// </summary>
			public Texture() { DibTexture = new Dib(10, 10, ImageTypes.RGB24); DibTexture.Clear(0); }
			public Dib DibTexture { get; }
			public Dib Shown { get; private set; }
			public void TransferImage(Dib dib) { Shown?.Dispose(); Shown = (Dib)dib.Clone(); }
			public void Activate() { }
			public void SetPoint(Point point) { }
			public void SetPlugin(ITexturePlugin plugin) { }
			public void Dispose() { DibTexture.Dispose(); Shown?.Dispose(); }
		}

		/// <summary>
		/// Only a region and a clipping rectangle are needed for the drawer to paint a result.
		/// </summary>
		class Area : IAreaResult
		{
			public IRoi Roi { get; set; }
			public Rectangle ClippingArea { get; set; }
		}

		/// <summary>
		/// Reads one pixel as R, G, B values so it can be compared with array literals.
		/// </summary>
		static int[] Rgb(Dib dib, int x, int y)
		{
			return new[] { dib.GetPixel(x, y, Dib.Plane.R), dib.GetPixel(x, y, Dib.Plane.G), dib.GetPixel(x, y, Dib.Plane.B) };
		}

		[Fact]
		public void ResultsArePaintedInTheResultStyleAndTheSelectedOneOnTopInItsOwn()
		{
			using (var texture = new Texture())
			{
				var plugin = new AreaTexturePlugin() { ImageSize = new Size(10, 10) };
				plugin.Attached(texture);
				// With Unclip false, ordinary results are cut by their ClippingArea.
				// SelectedResultUnclip true paints the selected result whole.
				var drawer = new D3AreaResultDrawer(plugin, new D3AreaRoiDrawer(null, null)) { Unclip = false, SelectedResultUnclip = true };
				drawer.ResultDrawing = new AreaDrawingSetting() { BackColor = Color.FromArgb(255, 255, 0, 0) };
				drawer.SelectedDrawing = new AreaDrawingSetting() { BackColor = Color.FromArgb(255, 0, 0, 255) };

				var first = new Area() { Roi = new RectangleRoi(0, 0, 3, 3) };
				// The clipping rectangle cuts the second area to its left half, except while selected.
				var second = new Area() { Roi = new RectangleRoi(5, 5, 4, 4), ClippingArea = new Rectangle(0, 0, 7, 10) };
				// Pixel (6, 6) lies inside the clip (x below 7) and is red, while (8, 6) lies
				// outside it and stays black.
				drawer.Results = new IAreaResult[] { first, second };
				plugin.Update();
				Assert.Equal(new[] { 255, 0, 0 }, Rgb(texture.Shown, 1, 1));
				Assert.Equal(new[] { 255, 0, 0 }, Rgb(texture.Shown, 6, 6));
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(texture.Shown, 8, 6));

				// Once selected, the second area takes the blue style and, being unclipped, also
				// covers (8, 6).
				drawer.Selected = second;
				plugin.Update();
				Assert.Equal(new[] { 0, 0, 255 }, Rgb(texture.Shown, 6, 6));
				Assert.Equal(new[] { 0, 0, 255 }, Rgb(texture.Shown, 8, 6));

				// Turning off result drawing removes the first area (black at (1, 1)), but the
				// selected one is still painted.
				drawer.ResultsDrawingEnable = false;
				plugin.Update();
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(texture.Shown, 1, 1));
				Assert.Equal(new[] { 0, 0, 255 }, Rgb(texture.Shown, 8, 6));
			}
		}

		[Fact]
		public void TranslucentColoursBlendAndTransparentOnesLeaveTheTexture()
		{
			using (var texture = new Texture())
			{
				// The image is half the texture's size, so each image pixel covers a 2 x 2 block
				// of the texture.
				var plugin = new AreaTexturePlugin() { ImageSize = new Size(5, 5) };
				plugin.Attached(texture);
				// The areas are in image coordinates: a 5 x 5 image on a 10 x 10 texture doubles them.
				plugin.Add(new RectangleRoi(0, 0, 2, 2), Rectangle.Empty, Color.FromArgb(51, 0, 255, 0));
				// A fully transparent colour leaves the texture untouched: texture pixel (7, 7),
				// image pixel (3, 3), stays black.
				plugin.Add(new RectangleRoi(3, 3, 2, 2), Rectangle.Empty, Color.Transparent);
				plugin.Update();
				// Texture pixel (3, 3) is image pixel (1, 1), inside the first area. Alpha 51 of
				// green over black gives 255 * 51 / 255 = 51 in green.
				Assert.Equal(new[] { 0, 51, 0 }, Rgb(texture.Shown, 3, 3));
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(texture.Shown, 7, 7));

				// After detaching, the texture shows an image without the painted area.
				plugin.Detached(texture);
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(texture.Shown, 3, 3));
			}
		}
	}
}
