using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class RendererTests
	{
		[Fact]
		public void RenderedSurfacePointPicksBackToItsModelPosition()
		{
			using (Form form = new Form())
			using (D3ViewerControl control = M3DUIViewerExportTests.ShowCube(form, out D3ViewerData data))
			{
				control.Render();
				IRenderer renderer = control.Renderer;
				renderer.Render(control.ModelView);

				Point3D d3 = renderer.ModelToD3(new Point3(5, 15, 0));
				Point screen = renderer.GetD2Position(d3);
				Point3D picked = renderer.GetD3PositionS(screen);
				Point3 model = renderer.D3ToModel(picked);

				Assert.False(picked.IsEmpty);
				Assert.InRange(model.X, 4, 6);
				Assert.InRange(model.Y, 14, 16);
				// A point off the surface hits nothing.
				Assert.True(renderer.GetD3PositionS(new Point(1, 1)).IsEmpty);
			}
		}

		[Fact]
		public void TheColourBandIsDrawnOnlyInTheD3GuideStyle()
		{
			using (Form form = new Form())
			using (D3ViewerControl control = M3DUIViewerExportTests.ShowCube(form, out D3ViewerData data))
			{
				// The D3 style adds the band to the frame that no guide leaves plain.
				Assert.True(CountDifferentPixels(control, data, ColorGuideStyle.D3) > 0);
			}
		}

		[Fact]
		public void TheMixShadingTextureNotMadeYetIsSelectedWithoutFailing()
		{
			using (Form form = new Form())
			using (D3ViewerControl control = M3DUIViewerExportTests.ShowCube(form, out D3ViewerData data))
			{
				control.Render();
				control.Renderer.Render(control.ModelView);
				// Mix shading is off, so only the D3 texture is made; the selection moves to none and back.
				control.Renderer.SelectTexture(RenderingTextureType.MixShading);
				control.Renderer.SelectTexture(RenderingTextureType.D3);
				control.Renderer.Render(control.ModelView);
			}
		}

		/// <summary>Pixels that differ between the frame with the given style and the frame without any guide.</summary>
		private static int CountDifferentPixels(D3ViewerControl control, D3ViewerData data, ColorGuideStyle style)
		{
			using (Bitmap plain = Frame(control, data, ColorGuideStyle.None))
			using (Bitmap styled = Frame(control, data, style))
			{
				int count = 0;
				for (int y = 0; y < plain.Height; y++)
				{
					for (int x = 0; x < plain.Width; x++)
					{
						if (plain.GetPixel(x, y) != styled.GetPixel(x, y))
						{
							count++;
						}
					}
				}
				return count;
			}
		}

		private static Bitmap Frame(D3ViewerControl control, D3ViewerData data, ColorGuideStyle style)
		{
			data.ApplicationData.ColorGuideStyle = style;
			control.Render();
			control.Renderer.Render(control.ModelView);
			Bitmap frame = new Bitmap(200, 200);
			control.DrawImage(frame, Point.Empty, new Rectangle(0, 0, 200, 200));
			return frame;
		}
	}
}
