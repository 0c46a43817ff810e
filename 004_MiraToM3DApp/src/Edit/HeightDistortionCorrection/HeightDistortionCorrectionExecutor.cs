using System;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.HeightDistortionCorrection
{
	/// <summary>
	/// Height distortion correction. The distortion is taken as a sphere through the centre: at
	/// Distance from the centre (XY unit) the heights read Aberration (Z unit) too high. Every
	/// height loses the sag of that sphere at its distance from the centre, so a flat surface
	/// measured as a bowl becomes flat again.
	/// </summary>
	internal static class HeightDistortionCorrectionExecutor
	{
		/// <summary>
		/// Subtracts the sag of the distortion sphere from every height. Distance and Aberration are
		/// in the units named by DistanceUnit and AberrationUnit; Center is in pixels.
		/// Throws VsiException ErrHeightDistortionCorrectionCalcCircle when no sphere passes through
		/// the two values (either is 0), and ErrHeightDistortionCorrectionTooShortRadius when a pixel
		/// lies farther from the centre than the sphere's radius.
		/// </summary>
		public static void Execute(HeightData heightData, Calibration xyCalibration, Calibration zCalibration, HeightDistortionCorrectionSetting parameter)
		{
			double distance = Calibration.Convert(parameter.Distance, Calibration.ParseUnit(parameter.DistanceUnit), xyCalibration.Unit);
			double aberration = Calibration.Convert(parameter.Aberration, Calibration.ParseUnit(parameter.AberrationUnit), xyCalibration.Unit);
			if (distance <= 0.0 || aberration <= 0.0)
			{
				throw new VsiException(VsiException.Errors.ErrHeightDistortionCorrectionCalcCircle);
			}

			// The circle through (0, 0) and (distance, aberration) with its centre on the axis.
			double radius = (distance * distance + aberration * aberration) / (2.0 * aberration);

			int width = heightData.ImageWidth;
			int height = heightData.ImageHeight;
			double maxX = Math.Max(parameter.Center.X, width - 1 - parameter.Center.X) * xyCalibration.Slope;
			double maxY = Math.Max(parameter.Center.Y, height - 1 - parameter.Center.Y) * xyCalibration.Slope;
			if (maxX * maxX + maxY * maxY > radius * radius)
			{
				throw new VsiException(VsiException.Errors.ErrHeightDistortionCorrectionTooShortRadius);
			}

			// Sag in the XY unit to raw height steps.
			double sagToRaw = Calibration.Convert(1.0, xyCalibration.Unit, zCalibration.Unit) / zCalibration.Slope;
			for (int y = 0; y < height; y++)
			{
				double dy = (y - parameter.Center.Y) * xyCalibration.Slope;
				for (int x = 0; x < width; x++)
				{
					double dx = (x - parameter.Center.X) * xyCalibration.Slope;
					double sag = radius - Math.Sqrt(radius * radius - (dx * dx + dy * dy));
					int h = heightData.GetHeight(x, y) - (int)Math.Round(sag * sagToRaw);
					heightData.SetHeight(Math.Min(HeightData.MaxValue, Math.Max(HeightData.MinValue, h)), x, y);
				}
			}
		}
	}
}
