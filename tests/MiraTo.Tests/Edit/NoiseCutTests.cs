/*
 * Checks noise cutting on raw heights. A NoiseCutMaskData marks each height inside [bottom, top],
 * and MaskedNoiseCutter fills, averages or interpolates only under that mask. NoiseCutExecutor
 * applies the cut upper and lower planes according to the target, and NoiseCutUIController keeps
 * the dialog's two planes ordered. The mask is initialised and read only between LockBits and
 * UnlockBits.
 */
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Edit.NoiseCut;
using Xunit;

namespace MiraTo.Tests
{
	public class NoiseCutTests
	{
		// A 4 x 4 height grid at 1000 with spikes at the given points, and a mask of every height in [bottom, top].
		static NoiseCutHeightData Grid(params (int x, int y, ushort h)[] spikes)
		{
			var data = new NoiseCutHeightData(new Size(4, 4));
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++)
					data.SetHeight(1000, x, y);
			foreach (var s in spikes)
				data.SetHeight(s.h, s.x, s.y);
			return data;
		}

		static NoiseCutMaskData Mask(NoiseCutHeightData data, int top, int bottom)
		{
			var mask = new NoiseCutMaskData(data.Size);
			// The virtual size is set before locking. Initialize takes the top limit before the
			// bottom one.
			mask.SetVirtualSize(data.Size);
			mask.LockBits();
			mask.Initialize(data, top, bottom);
			mask.UnlockBits();
			return mask;
		}

		[Fact]
		public void MaskTakesBothLimitsInclusive()
		{
			// The heights 2000, 2001 and 1999 sit at, just above and just below a zero-width band
			// at 2000. Only the height equal to both limits may be masked.
			using (var data = Grid((1, 1, 2000), (2, 1, 2001), (1, 2, 1999)))
			using (var mask = Mask(data, 2000, 2000))
			{
				mask.LockBits();
				unsafe
				{
					// The mask is indexed y * 4 + x, so p[1 * 4 + 2] is (2, 1) and p[2 * 4 + 1] is
					// (1, 2).
					byte* p = mask.Pointer;
					Assert.Equal(NoiseCutMaskData.MaskOnValue, p[1 * 4 + 1]);
					Assert.Equal(NoiseCutMaskData.MaskOffValue, p[1 * 4 + 2]);
					Assert.Equal(NoiseCutMaskData.MaskOffValue, p[2 * 4 + 1]);
				}
				mask.UnlockBits();
			}
		}

		[Fact]
		public void FillWritesTheGivenHeightOnlyUnderTheMask()
		{
			// A band of [2000, 65535] selects only the 5000 spike.
			using (var data = Grid((1, 1, 5000)))
			using (var mask = Mask(data, 65535, 2000))
			using (var cutter = new MaskedNoiseCutter(new NoiseCutMaskDataPool()))
			{
				cutter.Fill(data, mask, 1234, null);
				Assert.Equal(1234, data.GetHeight(1, 1));
				Assert.Equal(1000, data.GetHeight(2, 1));
			}
		}

		[Fact]
		public void FillAverageUsesTheTruncatedMeanOfTheMaskedHeights()
		{
			// The masked heights are 3000 and 3003, whose mean of 3001.5 truncates to 3001. Both
			// masked points receive it, and the 1000 points outside the band are untouched.
			using (var data = Grid((1, 1, 3000), (2, 2, 3003)))
			using (var mask = Mask(data, 65535, 2000))
			using (var cutter = new MaskedNoiseCutter(new NoiseCutMaskDataPool()))
			{
				cutter.FillAverage(data, mask);
				Assert.Equal(3001, data.GetHeight(1, 1));
				Assert.Equal(3001, data.GetHeight(2, 2));
				Assert.Equal(1000, data.GetHeight(0, 0));
			}
		}

		[Fact]
		public void InterpolateReplacesSpikesFromTheirNeighboursIncludingOnTheEdge()
		{
			// One spike inside, one on the top edge and one in a corner.
			using (var data = Grid((2, 1, 5000), (1, 0, 6000), (3, 3, 7000)))
			using (var mask = Mask(data, 65535, 2000))
			using (var cutter = new MaskedNoiseCutter(new NoiseCutMaskDataPool()))
			{
				// The three spikes have only 1000 neighbours outside the mask. The unmasked (0, 2)
				// must stay at 1000.
				cutter.Interpolate(data, mask, 1, null);
				Assert.Equal(1000, data.GetHeight(2, 1));
				Assert.Equal(1000, data.GetHeight(1, 0));
				Assert.Equal(1000, data.GetHeight(3, 3));
				Assert.Equal(1000, data.GetHeight(0, 2));
			}
		}

		[Fact]
		public void InterpolateWithAZeroThresholdEndsWhenNothingChangesAnyMore()
		{
			// The spike is gone after the first pass, so the second pass changes nothing.
			using (var data = Grid((2, 1, 5000)))
			using (var mask = Mask(data, 65535, 2000))
			using (var cutter = new MaskedNoiseCutter(new NoiseCutMaskDataPool()))
			{
				// A threshold of 0 relies on the passes ending once a pass changes nothing. The
				// progress callback is a no-op.
				cutter.Interpolate(data, mask, 0, progress => { });
				Assert.Equal(1000, data.GetHeight(2, 1));
			}
		}

		[Fact]
		public void ExecutorOuterCutsEachEnabledSideWithItsAlgorithm()
		{
			// A spike above the upper plane is interpolated, a pit below the lower plane is filled
			// with the lower cut height.
			using (var data = Grid((2, 1, 5000), (1, 2, 10)))
			using (var executor = new NoiseCutExecutor())
			{
				// The 5000 spike is above the upper plane at 2000 and is interpolated back to
				// 1000. The 10 pit is below the lower plane at 500 and is filled with 500. The
				// height 1000 between the planes stays.
				var parameter = new NoiseCutParameter
				{
					Target = M3DUI.Edit.NoiseCutTarget.Outer,
					DoCutUpper = true, UpperAlgorithm = M3DUI.Edit.NoiseCutAlgorithm.Interpolation, UpperCutHeight = 2000,
					DoCutLower = true, LowerAlgorithm = M3DUI.Edit.NoiseCutAlgorithm.Fill, LowerCutHeight = 500,
				};
				Assert.True(executor.Execute(data, parameter));
				Assert.Equal(1000, data.GetHeight(2, 1));
				Assert.Equal(500, data.GetHeight(1, 2));
				Assert.Equal(1000, data.GetHeight(0, 0));
			}
		}

		[Theory]
		[InlineData(false, true, 5000, 500)]
		[InlineData(true, false, 1000, 10)]
		public void ExecutorOuterLeavesADisabledSideAlone(bool cutUpper, bool cutLower, int expectedSpike, int expectedPit)
		{
			using (var data = Grid((2, 1, 5000), (1, 2, 10)))
			using (var executor = new NoiseCutExecutor())
			{
				// UpperAlgorithm keeps its default, which must turn the spike back into 1000. When
				// a side is disabled, its spike (5000) or pit (10) is left as it was.
				var parameter = new NoiseCutParameter
				{
					Target = M3DUI.Edit.NoiseCutTarget.Outer,
					DoCutUpper = cutUpper, UpperCutHeight = 2000,
					DoCutLower = cutLower, LowerAlgorithm = M3DUI.Edit.NoiseCutAlgorithm.Fill, LowerCutHeight = 500,
				};
				Assert.True(executor.Execute(data, parameter));
				Assert.Equal(expectedSpike, data.GetHeight(2, 1));
				Assert.Equal(expectedPit, data.GetHeight(1, 2));
			}
		}

		[Fact]
		public void ExecutorInnerInterpolatesTheBandBetweenThePlanes()
		{
			// Only the height 1500 lies in [1200, 1800]; it is interpolated from its 1000 neighbours.
			using (var data = Grid((1, 1, 1500), (2, 2, 3000)))
			using (var executor = new NoiseCutExecutor())
			{
				// With the inner target, only heights inside [1200, 1800] are cut. The 3000 lies
				// outside and stays.
				var parameter = new NoiseCutParameter { Target = M3DUI.Edit.NoiseCutTarget.Inner, UpperCutHeight = 1800, LowerCutHeight = 1200 };
				Assert.True(executor.Execute(data, parameter));
				Assert.Equal(1000, data.GetHeight(1, 1));
				Assert.Equal(3000, data.GetHeight(2, 2));
			}
		}

		[Fact]
		public void TheDialogKeepsTheLowerPlaneAtOrBelowTheUpperOne()
		{
			using (var data = new D3ViewerData(new Size(4, 4)))
			using (var form = new M3DUI.Edit.NoiseCutForm(new D3ViewerControl()))
			using (var upper = new MiraTo.M3DApp.Common.ViewerModel.D3Cutter(form.D3Control.Renderer, data))
			using (var lower = new MiraTo.M3DApp.Common.ViewerModel.D3Cutter(form.D3Control.Renderer, data))
			{
				var calibration = new Calibration(0.01, CalibrationUnit.um);
				// The calibration is 0.01 um per step, and heights set through the commands are
				// compared directly with raw heights.
				new NoiseCutInitializer(false).InitializeForm(form, data, calibration);
				var commands = form.CommandSet;
				using (var ui = new NoiseCutUIController(commands, form.ThresholdSlider, upper, lower, calibration, 2))
				{
					// Nothing is cut at first: the planes sit at the ends of the height range.
					Assert.Equal(65535, upper.Height);
					// The lower plane starts at HeightData.MinValue and the upper one at 65535.
					Assert.Equal(HeightData.MinValue, lower.Height);

					// Setting the lower value moves both the lower cutter and the slider's lower
					// handle.
					commands.LowerParamControl.ValueCommand.Value = 1000;
					Assert.Equal(1000, lower.Height);
					Assert.Equal(1000, form.ThresholdSlider.Lower);

					// An upper height below the lower one stops at the lower one.
					commands.UpperParamControl.ValueCommand.Value = 500;
					Assert.Equal(1000, upper.Height);
					Assert.Equal(1000, form.ThresholdSlider.Upper);

					var parameter = new NoiseCutParameter();
					// SetValueToSettings copies the clamped heights into the parameter, with the
					// outer target and the upper cut enabled.
					ui.SetValueToSettings(parameter);
					Assert.Equal(M3DUI.Edit.NoiseCutTarget.Outer, parameter.Target);
					Assert.Equal(1000, parameter.UpperCutHeight);
					Assert.Equal(1000, parameter.LowerCutHeight);
					Assert.True(parameter.DoCutUpper);
				}
			}
		}
	}
}
