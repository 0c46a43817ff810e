/*
 * Checks levelling of 16-bit height grids. FlattenBackground levels a source Dib into a separate
 * destination Dib, using either the whole image or three picked points, and returns an offset.
 * FlattenBackgroundXyz also returns a base height and a new Z calibration. LevelCorrectionExecutor
 * changes a D3ViewerData's heights in place. Each grid carries an exact linear tilt, so the
 * expected offsets can be worked out by hand from the mean of x and y.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Edit.LevelCorrection;
using MiraTo.D3Measurement;
using Xunit;

namespace MiraTo.Tests
{
	public class LevelCorrectionTests
	{
		// A 4 x 4 raw height grid tilted along X and Y: h(x, y) = 1000 + 10x + 20y (rows bottom-up in the Dib).
		static Dib TiltedGrid()
		{
			// Gray16 stores two bytes per pixel, and the largest value written, 1000 + 30 + 60 =
			// 1090, fits in a short.
			var dib = new Dib(4, 4, ImageTypes.Gray16);
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++)
					Marshal.WriteInt16(dib.DibBits, ((3 - y) * 4 + x) * 2, (short)(1000 + 10 * x + 20 * y));
			return dib;
		}

		static int[] Heights(Dib dib)
		{
			var result = new int[16];
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++)
					result[y * 4 + x] = (ushort)Marshal.ReadInt16(dib.DibBits, ((3 - y) * 4 + x) * 2);
			return result;
		}

		[Fact]
		public void WholeImagePlaneFlattensTheTiltAtTheMeanHeight()
		{
			using (Dib src = TiltedGrid())
			using (var dest = new Dib(4, 4, ImageTypes.Gray16))
			{
				// The mean of x and of y over 0..3 is each 1.5. The mean height is therefore 1000
				// + 10 * 1.5 + 20 * 1.5 = 1045, and the range allows one step of rounding.
				int offset = new FlattenBackground(src).Correct(dest);
				// mean of the grid: 1000 + 15 + 30
				Assert.Equal(1045, offset);
				foreach (int h in Heights(dest))
					Assert.InRange(h, 1044, 1045);
			}
		}

		[Fact]
		public void ThreePickedPointsSetThePlaneAndTheOffsetIsTheirMean()
		{
			using (Dib src = TiltedGrid())
			using (var dest = new Dib(4, 4, ImageTypes.Gray16))
			{
				// A dent at (2, 2) away from the picked points stays as a dent after levelling.
				Marshal.WriteInt16(src.DibBits, ((3 - 2) * 4 + 2) * 2, (short)(1000 + 20 + 40 - 100));
				// The picked heights are 1000, 1030 and 1060. All three lie on the tilt, so the
				// plane they define is the tilt itself.
				int offset = new FlattenBackground(src, 1, new Point(0, 0), new Point(3, 0), new Point(0, 3)).Correct(dest);
				// (1000 + 1030 + 1060) / 3
				Assert.Equal(1030, offset);
				int[] h = Heights(dest);
				Assert.InRange(h[0], 1029, 1030);
				Assert.InRange(h[15], 1029, 1030);
				// Index 2 * 4 + 2 is (2, 2), and the dent keeps its depth of 100 below the offset
				// of 1030.
				Assert.InRange(h[2 * 4 + 2], 929, 930);
			}
		}

		[Fact]
		public void HeightsBelowZeroAfterLevellingAreClampedToTheMinimum()
		{
			using (Dib src = TiltedGrid())
			using (var dest = new Dib(4, 4, ImageTypes.Gray16))
			{
				// A deep pit at (1, 1) goes far below the plane: it is clamped, not wrapped round.
				Marshal.WriteInt16(src.DibBits, ((3 - 1) * 4 + 1) * 2, 0);
				new FlattenBackground(src, 1, new Point(0, 0), new Point(3, 0), new Point(0, 3)).Correct(dest);
				Assert.Equal(HeightData.MinValue, Heights(dest)[1 * 4 + 1]);
			}
		}

		[Fact]
		public void XyzCorrectionTurnsATiltedPlaneFlatAndKeepsTheZCalibrationSlope()
		{
			const int n = 8;
			using (var src = new Dib(n, n, ImageTypes.Gray16))
			using (var dest = new Dib(n, n, ImageTypes.Gray16))
			using (var mask = new MaskData(n, n, true))
			{
				// 1 um per pixel, 0.01 um per raw step: a slope of 0.1 along X.
				for (int y = 0; y < n; y++)
					for (int x = 0; x < n; x++)
						Marshal.WriteInt16(src.DibBits, ((n - 1 - y) * n + x) * 2, (short)(1000 + 10 * x));
				// X is 1 um per pixel and Z is 0.01 um per step, so 10 steps per pixel is 0.1 um
				// per um.
				var corrector = new FlattenBackgroundXyz(src, new Calibration(1.0, CalibrationUnit.um), new Calibration(0.01, CalibrationUnit.um));
				Assert.True(corrector.IsAbleFlatten());
				corrector.Correct(dest, mask, null, null, out int baseHeight, out Calibration newZ);

				// The mean of 1000 + 10x for x = 0..7 is 1000 + 10 * 3.5 = 1035.
				Assert.Equal(1035, baseHeight);
				Assert.Equal(0.01, newZ.Slope, 9);
				// Every pixel must equal the first one exactly, with no rounding tolerance.
				ushort first = (ushort)Marshal.ReadInt16(dest.DibBits, 0);
				for (int i = 0; i < n * n; i++)
					Assert.Equal(first, (ushort)Marshal.ReadInt16(dest.DibBits, i * 2));
			}
		}

		// A D3ViewerData of n x n with h(x, y) = 1000 + 10x + 20y.
		static D3ViewerData TiltedData(int n)
		{
			var data = new D3ViewerData(new Size(n, n));
			for (int y = 0; y < n; y++)
				for (int x = 0; x < n; x++)
					data.ModelData.HeightData.SetHeight(1000 + 10 * x + 20 * y, x, y);
			return data;
		}

		[Fact]
		public void ExecutorLevelsTheDocumentHeightsOverTheWholeArea()
		{
			using (D3ViewerData data = TiltedData(4))
			{
				// With the final argument false, the test expects Execute to report a null Z
				// calibration.
				var executor = new LevelCorrectionExecutor(data, new Calibration(1.0, CalibrationUnit.um), new Calibration(0.01, CalibrationUnit.um), false);
				Assert.True(executor.IsExecutable());
				executor.Execute(out int baseHeight, out Calibration newZ);
				Assert.Equal(1045, baseHeight);
				Assert.Null(newZ);
				for (int y = 0; y < 4; y++)
					for (int x = 0; x < 4; x++)
						Assert.InRange(data.ModelData.HeightData.GetHeight(x, y), 1044, 1045);
			}
		}

		[Fact]
		public void XyzExecutorWithThreePointsFlattensAndLeavesAMaskOnTheModel()
		{
			using (D3ViewerData data = TiltedData(8))
			{
				// The model starts without a mask. The test expects the Xyz path to leave one
				// behind.
				Assert.Null(data.ModelData.MaskData);
				var executor = new LevelCorrectionExecutor(data, new Calibration(1.0, CalibrationUnit.um), new Calibration(0.01, CalibrationUnit.um),
					1, new Point(0, 0), new Point(7, 0), new Point(0, 7), true);
				Assert.True(executor.IsExecutable());
				executor.Execute(out int baseHeight, out Calibration newZ);
				Assert.NotNull(newZ);
				Assert.NotNull(data.ModelData.MaskData);
				int first = data.ModelData.HeightData.GetHeight(0, 0);
				for (int y = 0; y < 8; y++)
					for (int x = 0; x < 8; x++)
						Assert.InRange(data.ModelData.HeightData.GetHeight(x, y), first - 1, first + 1);
			}
		}
	}
}
