using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
using Xunit;

namespace MiraTo.Tests
{
	public class HeightDistortionCorrectionTests
	{
		// 1 um per pixel, 0.01 um per raw height step.
		static readonly Calibration Xy = new Calibration(1.0, CalibrationUnit.um);
		static readonly Calibration Z = new Calibration(0.01, CalibrationUnit.um);

		// An 11 x 11 flat surface at 1000 measured as a bowl: the sag of the sphere through the
		// centre (5, 5) that is 1 um high 10 um away (radius 50.5 um) is added to every height.
		static D3ViewerData Bowl()
		{
			var data = new D3ViewerData(new Size(11, 11));
			const double radius = 50.5;
			for (int y = 0; y < 11; y++)
				for (int x = 0; x < 11; x++)
				{
					double r2 = (x - 5) * (x - 5) + (y - 5) * (y - 5);
					double sag = radius - Math.Sqrt(radius * radius - r2);
					data.ModelData.HeightData.SetHeight(1000 + (int)Math.Round(sag / 0.01), x, y);
				}
			return data;
		}

		[Theory]
		[InlineData(10.0, "um", 1.0, "um")]
		[InlineData(0.01, "mm", 1000.0, "nm")]
		public void TheBowlComesBackFlatWhateverUnitsTheValuesAreIn(double distance, string distanceUnit, double aberration, string aberrationUnit)
		{
			using (D3ViewerData data = Bowl())
			{
				HeightData heights = data.ModelData.HeightData;
				Assert.Equal(1050, heights.GetHeight(0, 0));
				HeightDistortionCorrectionExecutor.Execute(heights, Xy, Z, new HeightDistortionCorrectionSetting
				{
					Center = new Point(5, 5), Distance = distance, DistanceUnit = distanceUnit, Aberration = aberration, AberrationUnit = aberrationUnit,
				});
				for (int y = 0; y < 11; y++)
					for (int x = 0; x < 11; x++)
						Assert.InRange(heights.GetHeight(x, y), 999, 1001);
			}
		}

		[Theory]
		[InlineData(0.0, 1.0, VsiException.Errors.ErrHeightDistortionCorrectionCalcCircle)]
		[InlineData(10.0, 0.0, VsiException.Errors.ErrHeightDistortionCorrectionCalcCircle)]
		// A sphere of radius 2 um cannot reach the corners 7 um away from the centre.
		[InlineData(2.0, 2.0, VsiException.Errors.ErrHeightDistortionCorrectionTooShortRadius)]
		public void ValuesWithoutAUsableSphereAreRefusedBeforeAnyHeightChanges(double distance, double aberration, VsiException.Errors expected)
		{
			using (D3ViewerData data = Bowl())
			{
				HeightData heights = data.ModelData.HeightData;
				int corner = heights.GetHeight(0, 0);
				var e = Assert.Throws<VsiException>(() => HeightDistortionCorrectionExecutor.Execute(heights, Xy, Z, new HeightDistortionCorrectionSetting
				{
					Center = new Point(5, 5), Distance = distance, DistanceUnit = "um", Aberration = aberration, AberrationUnit = "um",
				}));
				Assert.Equal(expected, e.Error);
				Assert.Equal(corner, heights.GetHeight(0, 0));
			}
		}

		[Fact]
		public void AnOffCentreCentreCorrectsAboutThatPoint()
		{
			using (var data = new D3ViewerData(new Size(5, 1)))
			{
				HeightData heights = data.ModelData.HeightData;
				for (int x = 0; x < 5; x++)
					heights.SetHeight(5000, x, 0);
				// Radius (100 + 1) / 2 = 50.5 um; 4 um from the centre at x = 0 the sag is about 0.159 um.
				HeightDistortionCorrectionExecutor.Execute(heights, Xy, Z, new HeightDistortionCorrectionSetting
				{
					Center = new Point(0, 0), Distance = 10, DistanceUnit = "um", Aberration = 1, AberrationUnit = "um",
				});
				Assert.Equal(5000, heights.GetHeight(0, 0));
				Assert.Equal(5000 - 16, heights.GetHeight(4, 0));
			}
		}
	}
}
