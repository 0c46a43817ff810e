/*
 * Runs the light-section filters on tiny BIN data sets whose float heights and intensities live in
 * unmanaged memory blocks. Each filter's Do changes those blocks in place and returns an object
 * that JudgeResult turns into success or failure. A pixel counts as invalid once its intensity is
 * 0 or below. The controller tests click a dialog's execute command and capture the filter and
 * parameter that the DoFilter event carries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection;
using MiraTo.M3DApp.Edit.OptoCombFilter;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The light-section filters on small BIN data sets: heights and reflected intensities as raw
	/// floats, row after row; an intensity of 0 marks a pixel without a valid height.
	/// </summary>
	public class OptoCombFilterTests
	{
		private static MemoryBlock Raw(float[] values)
		{
			// The size is in bytes, four per float, and Marshal.Copy then fills the whole block.
			MemoryBlock block = DibMemoryManager.Allocate((ulong)(values.Length * sizeof(float)));
			Marshal.Copy(values, 0, block.Address, values.Length);
			return block;
		}

		private static float[] Fill(int n, float value)
		{
			var values = new float[n];
			for (int i = 0; i < n; i++)
				values[i] = value;
			return values;
		}

		private static BinFormatHeightData Heights(float[] values, Size size)
		{
			return new BinFormatHeightData(Raw(values), size, size);
		}

		private static BinFormatBrightnessData Light(float[] values, Size size)
		{
			return new BinFormatBrightnessData(Raw(values), size, size);
		}

		private static float[] Read(System.IntPtr data, int n)
		{
			var values = new float[n];
			Marshal.Copy(data, values, 0, n);
			return values;
		}

		private static float[] ReadHeights(BinFormatHeightData data)
		{
			// RestoreRawData must come before RawData is read, and ReleaseRawData must follow it,
			// so each restore is paired with one release.
			data.RestoreRawData();
			float[] values = Read(data.RawData, data.DataSize.Width * data.DataSize.Height);
			data.ReleaseRawData();
			return values;
		}

		[Fact]
		public void GaussianSmoothsASpikeOverItsValidNeighbours()
		{
			var size = new Size(5, 1);
			// A single 20 sits among 10s, and every intensity is 100, so all five points are
			// valid. The spike must drop and its two neighbours must rise by the same amount.
			using (var h = Heights(new float[] { 10, 10, 20, 10, 10 }, size))
			using (var r = Light(Fill(5, 100), size))
			{
				var filter = new OptoCombGaussianFilter();
				object result = filter.Do(h, r, new OptoCombGaussianFilter.Parameter { SigmaX = 1, SigmaY = 1, BoundaryTop = 100, BoundaryBottom = 0 });
				Assert.True(filter.JudgeResult(result));
				float[] heights = ReadHeights(h);
				Assert.InRange(heights[2], 12f, 16f);
				Assert.InRange(heights[1], 10.5f, 14f);
				Assert.Equal(heights[1], heights[3], 3);
			}
		}

		[Theory]
		[InlineData(false, 20f)]
		[InlineData(true, 10f)]
		public void InvalidValueRemovalFillsAHoleFromItsWindow(bool median, float expected)
		{
			// 3 x 3 with the centre invalid; the neighbours are 10 except one 90.
			var size = new Size(3, 3);
			// The mean of the eight neighbours is (7 * 10 + 90) / 8 = 20, while their median is
			// 10. The result 1 is the single hole filled.
			float[] heights = { 10, 10, 10, 10, 0, 10, 10, 10, 90 };
			float[] light = Fill(9, 50);
			light[4] = 0;
			using (var h = Heights(heights, size))
			using (var r = Light(light, size))
			{
				var filter = new OptoCombInvalidValueRemovalFilter();
				object result = filter.Do(h, r, new OptoCombInvalidValueRemovalFilter.Parameter
				{
					FilterType = median ? OptoCombInvalidValueRemovalFilter.FilterType.Median : OptoCombInvalidValueRemovalFilter.FilterType.Mean, Kx = 3, Ky = 3, VdMin = 4, BoundaryTop = 100, BoundaryBottom = 0,
				});
				Assert.True(filter.JudgeResult(result));
				Assert.Equal(1, (int)result);
				Assert.Equal(expected, ReadHeights(h)[4], 2);
				// The filled hole's intensity is expected to become 50, the same as its
				// neighbours, which makes it valid again.
				Assert.Equal(50f, Read(r.Data, 9)[4], 3);
			}
		}

		[Theory]
		[InlineData(false, 2)]
		[InlineData(true, 0)]
		public void InvalidValueRemovalRepeatsUntilNothingIsLeftOnlyWithRemoveAll(bool removeAll, int invalidLeft)
		{
			// 5 x 1 with the last three invalid: a 3-wide window fills one more pixel per pass.
			var size = new Size(5, 1);
			// In one pass only index 2 has a valid neighbour in its 3-wide window, so two holes
			// remain. RemoveAll keeps passing until none is left.
			using (var h = Heights(new float[] { 10, 10, 0, 0, 0 }, size))
			using (var r = Light(new float[] { 50, 50, 0, 0, 0 }, size))
			{
				var filter = new OptoCombInvalidValueRemovalFilter();
				filter.Do(h, r, new OptoCombInvalidValueRemovalFilter.Parameter
				{
					FilterType = OptoCombInvalidValueRemovalFilter.FilterType.Mean, Kx = 3, Ky = 1, VdMin = 1,
					BoundaryTop = 100, BoundaryBottom = 0, RemoveAll = removeAll,
				});
				int left = 0;
				foreach (float value in Read(r.Data, 5))
					if (value <= 0)
						left++;
				Assert.Equal(invalidLeft, left);
			}
		}

		[Fact]
		public void PartialDeviationInvalidatesAnOutlierOfItsWindow()
		{
			var size = new Size(3, 3);
			// The 50 in the centre stands far from its 10 and 11 neighbours. It is invalidated by
			// setting its intensity to 0, while the corners keep 50.
			float[] heights = { 10, 11, 10, 11, 50, 11, 10, 11, 10 };
			using (var h = Heights(heights, size))
			using (var r = Light(Fill(9, 50), size))
			{
				var filter = new OptoCombPartialDeviationFilter();
				object result = filter.Do(h, r, new OptoCombPartialDeviationFilter.Parameter { Kx = 3, Ky = 3, VdMin = 3, FSig = 3, NumOfRepetation = 1 });
				Assert.True(filter.JudgeResult(result));
				float[] light = Read(r.Data, 9);
				Assert.Equal(0f, light[4]);
				Assert.Equal(50f, light[0]);
			}
		}

		[Fact]
		public void PartialDeviationWithoutRepetitionsFails()
		{
			var size = new Size(2, 1);
			using (var h = Heights(new float[] { 10, 10 }, size))
			using (var r = Light(Fill(2, 50), size))
			{
				var filter = new OptoCombPartialDeviationFilter();
				// Zero repetitions makes JudgeResult report failure.
				object result = filter.Do(h, r, new OptoCombPartialDeviationFilter.Parameter { Kx = 3, Ky = 3, VdMin = 1, FSig = 3, NumOfRepetation = 0 });
				Assert.False(filter.JudgeResult(result));
			}
		}

		[Fact]
		public void ReflectionIntensityRangeInvalidatesIntensitiesOutsideTheLimits()
		{
			var size = new Size(4, 1);
			using (var h = Heights(Fill(4, 10), size))
			using (var r = Light(new float[] { 5, 20, 80, 95 }, size))
			{
				var filter = new OptoCombReflectionIntensityRangeFilter();
				// Intensities 5 and 95 fall outside 10..90 and are zeroed, while 20 and 80 stay.
				object result = filter.Do(h, r, new OptoCombReflectionIntensityRangeFilter.Parameter { LowerLimit = 10, UptterLimit = 90 });
				Assert.True(filter.JudgeResult(result));
				Assert.Equal(new float[] { 0, 20, 80, 0 }, Read(r.Data, 4));
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CurvedSurfaceCorrectionTakesTheFittedPlaneOff(bool withRoi)
		{
			// A tilted plane 2x + 3y + 5; with a region, a bump outside it does not disturb the fit.
			var size = new Size(6, 6);
			var heights = new float[36];
			for (int y = 0; y < 6; y++)
				for (int x = 0; x < 6; x++)
					heights[y * 6 + x] = 2 * x + 3 * y + 5;
			if (withRoi)
				heights[5 * 6 + 5] += 40;
			using (var h = Heights(heights, size))
			{
				var rois = new List<IRoi>();
				if (withRoi)
					rois.Add(new RectangleRoi(new Rectangle(0, 0, 4, 4)));
				var dependent = new BinFormatDependentData { XCalibration = 1, YCalibration = 1 };
				Assert.True(new OptoCombCurvedSurfaceCorrectionFilter().Do(h, dependent, rois, 1));
				float[] result = ReadHeights(h);
				// The raw heights come back from the 16-bit image, so they are a little rounded.
				Assert.InRange(result[0], -0.01f, 0.01f);
				Assert.InRange(result[2 * 6 + 3], -0.01f, 0.01f);
				Assert.InRange(result[35], (withRoi ? 40f : 0f) - 0.01f, (withRoi ? 40f : 0f) + 0.01f);
			}
		}

		// A BIN data set of 4 x 2 (heights 0..13) with the given pitches and no log.
		private static D3ViewerData BinData(float xPitch, float yPitch)
		{
			var size = new Size(4, 2);
			var values = new float[8];
			for (int i = 0; i < 8; i++)
				values[i] = 10 * (i / 4) + i % 4;
			var data = new D3ViewerData(size);
			data.ModelData.HeightData = Heights(values, size);
			data.FormatDependentData = new BinFormatDependentData { XCalibration = xPitch, YCalibration = yPitch };
			return data;
		}

		[Fact]
		public void GaussianControllerScalesSigmaYByThePitchesAndBoundsByTheData()
		{
			using (D3ViewerData data = BinData(1.5f, 3f))
			using (var form = new M3DUI.Edit.OptoComb.OptoCombFilterForm())
			{
				// A SigmaX of 2 at an X pitch of 1.5 covers 3 units. At a Y pitch of 3 that needs
				// a SigmaY of 1. The bounds are the data's maximum, 13, and minimum, 0.
				var commands = form.Commands.GausianCommand;
				var controller = new OptoCombGaussianFilerController(data, new OptoCombFilterSettings { GaussianSigmaX = 2 }, commands);
				OptoCombFilterEventArgs args = null;
				controller.DoFilter += (sender, e) => args = e;
				// The click raises DoFilter synchronously. The handler stores the args, which stay
				// null if the event never fires.
				commands.ExecuteCommand.PerformClick();

				Assert.IsType<OptoCombGaussianFilter>(args.Filter);
				var parameter = (OptoCombGaussianFilter.Parameter)args.FilterParameter;
				Assert.Equal(2f, parameter.SigmaX);
				Assert.Equal(1f, parameter.SigmaY);
				Assert.Equal(13f, parameter.BoundaryTop);
				Assert.Equal(0f, parameter.BoundaryBottom);
			}
		}

		[Theory]
		[InlineData(false, M3DUI.Edit.OptoComb.OptoCombFilterSize.Size5x5, 2f, 3)]
		[InlineData(true, M3DUI.Edit.OptoComb.OptoCombFilterSize.Size3x3, 4f, 1)]
		public void InvalidValueRemovalControllerTurnsTheDialogIntoKernelsOfTheSameLength(bool median, M3DUI.Edit.OptoComb.OptoCombFilterSize size, float yPitch, int expectedKy)
		{
			// Kx is the dialog size in pixels. At a Y pitch of 2, 5 pixels of 1 cover 2.5 rows and
			// Ky is expected to be 3. At a Y pitch of 4, 3 pixels cover 0.75 rows and Ky is
			// expected to be 1.
			using (D3ViewerData data = BinData(1f, yPitch))
			using (var form = new M3DUI.Edit.OptoComb.OptoCombFilterForm())
			{
				var commands = form.Commands.InvalidValueRemovalCommand;
				var settings = new OptoCombFilterSettings
				{
					InvalidValueRemovalFilterType = median ? M3DUI.Edit.OptoComb.OptoCombInvalidValueRemovalFilterType.Median : M3DUI.Edit.OptoComb.OptoCombInvalidValueRemovalFilterType.Mean,
					InvalidValueRemovalFilterSize = size,
					InvalidValueRemovalAll = median,
				};
				var controller = new OptoCombInvalidValueRemovalFilterController(data, settings, commands);
				OptoCombFilterEventArgs args = null;
				controller.DoFilter += (sender, e) => args = e;
				commands.ExecuteCommand.PerformClick();

				var parameter = (OptoCombInvalidValueRemovalFilter.Parameter)args.FilterParameter;
				Assert.Equal(median ? OptoCombInvalidValueRemovalFilter.FilterType.Median : OptoCombInvalidValueRemovalFilter.FilterType.Mean, parameter.FilterType);
				Assert.Equal(median, parameter.RemoveAll);
				Assert.Equal(size == M3DUI.Edit.OptoComb.OptoCombFilterSize.Size5x5 ? 5 : 3, parameter.Kx);
				Assert.Equal(expectedKy, parameter.Ky);
			}
		}
	}
}
