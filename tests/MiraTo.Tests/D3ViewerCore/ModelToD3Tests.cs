/*
 * Checks the renderer's conversions between model coordinates and D3 space without creating a GL
 * context. One test makes a round trip at unit calibration. The other checks that Z clipping
 * clamps heights to the clipped range and stretches that range.
 */
using System;
using System.Drawing;
using System.Reflection;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	public class ModelToD3Tests
	{
		/// <summary>The renderer is internal; only its coordinate tables are used here (no GL context is made).</summary>
		private static IRenderer CreateRenderer(D3ViewerData data)
		{
			Type type = typeof(IRenderer).Assembly.GetType("MiraTo.D3Viewer.Core.D3ViewOpenGL", true);
			// The constructor is searched among non-public ones as well. A zero handle is passed,
			// so only the coordinate conversions are used.
			return (IRenderer)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new object[] { data, IntPtr.Zero, 0u }, null);
		}

		[Fact]
		public void ModelPointGoesToD3AndBack()
		{
			D3ViewerData data = new D3ViewerData(new Size(11, 5));
			data.ModelData.Calibration = 1.0;
			data.ModelData.GCalibration = 1.0;
			IRenderer renderer = CreateRenderer(data);

			// With both calibrations at 1, X 7, Y 3 and raw Z 40000 are expected back unchanged
			// after ModelToD3 and then D3ToModel.
			Point3 model = new Point3(7, 3, 40000);
			Point3D d3 = renderer.ModelToD3(model);
			Point3 back = renderer.D3ToModel(d3);

			Assert.Equal(model.X, back.X);
			Assert.Equal(model.Y, back.Y);
			Assert.Equal(model.Z, back.Z);
		}

		[Fact]
		public void ZClippingStretchesTheClippedRangeOverTheModelHeight()
		{
			D3ViewerData data = new D3ViewerData(new Size(4, 4));
			D3ViewerClippingData clipping = data.ApplicationData.ClippingData;
			clipping.SetZClipping(1000, 3000);
			clipping.ClipZ = true;
			IRenderer renderer = CreateRenderer(data);

			// Heights outside the clipped range are held at its ends by ModelToD3(Point3).
			Point3D low = renderer.ModelToD3(new Point3(0, 0, 0));
			Point3D atMin = renderer.ModelToD3(new Point3(0, 0, 1000));
			Point3D high = renderer.ModelToD3(new Point3(0, 0, 65535));
			Point3D atMax = renderer.ModelToD3(new Point3(0, 0, 3000));
			// Heights 0 and 65535 land on the same D3 Z as 1000 and 3000, the ends of the clipped
			// range.
			Assert.Equal(atMin.Z, low.Z, 9);
			Assert.Equal(atMax.Z, high.Z, 9);
			Assert.True(atMax.Z > atMin.Z);
			// Inside 1000..3000 the mapping stays reversible.
			Assert.Equal(2000, renderer.D3ToModel(renderer.ModelToD3(new Point3(0, 0, 2000))).Z);
		}
	}
}
